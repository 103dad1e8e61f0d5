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
        DISCONNECTION,

        WAIT_TIME_OVER,

        EARLY_RESULT,

        DIFF_FIGHT_GAUGE,

        FIELD_ERROR,

        DOUBLE_LOGIN,
    }
}
