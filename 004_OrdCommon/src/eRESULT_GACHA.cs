namespace Ord.Common
{
    /// <summary>
    /// ガチャの抽選結果
    /// </summary>
    public enum eRESULT_GACHA : byte
    {
        /// <summary>
        /// 抽選成功
        /// </summary>
        SUCCEEDED,

        /// <summary>
        /// チケットを持ってない
        /// </summary>
        FAILED_LACK_OF_TICKET,

        /// <summary>
        /// 在庫切れ
        /// </summary>
        FAILED_OUT_OF_STOCK,

        /// <summary>
        /// 期限切れ
        /// </summary>
        FAILED_OUT_OF_TERM,

        /// <summary>
        /// わからん
        /// </summary>
        FAILED_UNKNOWN
    }
}
