namespace Ord.Common
{
    /// <summary>
    /// 緊急コードルーム種別
    /// </summary>
    public enum eEmRoomRule : byte
    {
        /// <summary>
        /// 無い
        /// </summary>
        D,

        /// <summary>
        /// 期間制限あり
        /// </summary>
        TIME
    }
}
