namespace Ord.Common
{
    /// <summary>
    /// 神殿の成長結果
    /// </summary>
    public enum eRESULT_GROW_UNIT : byte
    {
        /// <summary>
        /// 成功
        /// </summary>
        SUCCEEDED,

        /// <summary>
        /// 失敗
        /// </summary>
        FAILED,

        /// <summary>
        /// 経験値不足で失敗
        /// </summary>
        FAILED_LACK_OF_MATERIAL,
    }
}
