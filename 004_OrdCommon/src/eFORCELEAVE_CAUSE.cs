namespace Ord.Common
{
    /// <summary>
    /// 強制リーブ理由
    /// </summary>
    public enum eFORCELEAVE_CAUSE : byte
    {
        /// <summary>
        /// Sent as a byte; the numbers run 0 to 5 in the listed order.
        /// </summary>
        CONNECT_FAILED,

        CLOSE,

        OVER_RESULT,

        INVALID_GAUGE,

        INTERNAL_ERROR,

        OTHER,
    }
}
