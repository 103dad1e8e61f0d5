namespace Ord.Common
{
    /// <summary>
    /// 拠点タイプ
    /// </summary>
    public enum eFACILITYTYPE
    {
        /// <summary>
        /// Numbering starts at 1, so PORTAL = 2 and FORTRESS = 3.
        /// </summary>
        D = 1,

        /// <summary>
        /// 聖杯
        /// </summary>
        PORTAL,

        /// <summary>
        /// 城
        /// </summary>
        FORTRESS,

        /// <summary>
        /// One past the last real type; use it as an upper bound only.
        /// </summary>
        MAX,
    }
}
