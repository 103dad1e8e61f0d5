namespace Ord.Common
{
    /// <summary>
    /// プレイヤーオンライン時の切断情報なし状態。
    /// </summary>
    public enum ePLAYER_ONLINE_STATE : int
    {
        /// <summary>
        /// 切断中
        /// </summary>
        OFFLINE     = 0,

        /// <summary>
        /// プレイヤーオンライン中。
        /// </summary>
        ONLINE      = 1,

        /// <summary>
        /// プレイヤーは戦闘中。
        /// </summary>
        IN_BATTLE   = 2,
    }
}
