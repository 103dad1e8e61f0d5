namespace Ord.Common
{
    /// <summary>
    /// 祭壇の成長結果
    /// </summary>
    public enum eRESULT_UPGARADE : byte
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
        /// GP不足で失敗
        /// </summary>
        FAILED_LACK_OF_GP
    }
}
