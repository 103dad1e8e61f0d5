namespace Ord.Common
{
    /// <summary>
    /// ATLAS鯖からのTeam割り当てタイプ
    /// </summary>
    public enum eTeamAllocType : byte
    {
        /// <summary>
        /// 指定無し
        /// </summary>
        NONE,

        /// <summary>
        /// 東軍固定
        /// </summary>
        EAST,

        /// <summary>
        /// 西軍固定
        /// </summary>
        WEST,
    }
}
