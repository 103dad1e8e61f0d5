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
        VICTORY,

        /// <summary>
        /// 圧倒的勝利条件
        /// </summary>
        PERFECT
    }
}
