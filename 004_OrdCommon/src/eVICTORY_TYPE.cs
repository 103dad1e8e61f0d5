namespace Ord.Common
{
    /// <summary>
    /// 勝利タイプ
    /// </summary>
    public enum eVICTORY_TYPE : byte
    {
        /// <summary>
        /// 勝利条件
        /// </summary>
        NORMAL,

        /// <summary>
        /// 圧倒的勝利条件(未使用)
        /// </summary>
        OVERWHELM
    }
}
