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
        Normal,

        /// <summary>
        /// 東軍固定
        /// </summary>
        NoMix,

        /// <summary>
        /// 西軍固定
        /// </summary>
        MixNum,
    }
}
