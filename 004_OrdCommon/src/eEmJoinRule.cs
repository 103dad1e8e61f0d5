namespace Ord.Common
{
    /// <summary>
    /// 緊急コード入室条件
    /// </summary>
    public enum eEmJoinRule : byte
    {
        /// <summary>
        /// 無い
        /// </summary>
        D,

        /// <summary>
        /// 勝利権
        /// </summary>
        WINNER,

        /// <summary>
        /// 指定ユーザー
        /// </summary>
        SPECIFIC_USER,

        /// <summary>
        /// 指定シリアルコード
        /// </summary>
        SERIAL_CODE,

        /// <summary>
        /// GodLevel限定
        /// </summary>
        GODLEVEL
    }
}
