namespace Ord.Common
{
    /// <summary>
    /// 強制リーブ理由
    /// </summary>
    public enum eFORCELEAVE_CAUSE : byte
    {
        /// <summary>
        /// Sent as a byte; the numbers run from 0 in the listed order.
        /// </summary>
        CONNECT_FAILED,

        CLOSE,

        OVER_RESULT,

        INVALID_GAUGE,

        INTERNAL_ERROR,

        OTHER,

        /// <summary>
        /// Causes the client also reads.
        /// </summary>
        SESSION_CLOSE,

        JOIN_INCOMPLETE,

        MANUAL_DISCONNECT,

        PREPARE_TIMEOUT,

        REQUEST_TIMEOUT,
    }
}
