namespace Ord.Common
{
    /// <summary>
    /// 陣営情報である通称TEAMは陣営を分けるために、またキャラクターが持つ情報も示しています。  
    /// </summary>
    public enum eTEAMID : byte
    {
        /// <summary>
        /// なし
        /// </summary>
        NULL_TEAM = 1,

        /// <summary>
        /// 東軍
        /// </summary>
        EAST_TEAM,

        /// <summary>
        /// 西軍
        /// </summary>
        WEST_TEAM,

        /// <summary>
        /// 観戦
        /// </summary>
        SPECTATOR,

        /// <summary>
        /// 中立
        /// </summary>
        NEUTRAL,

        /// <summary>
        /// One past the last real team; with NULL_TEAM = 1 the last real value, NEUTRAL, is 5.
        /// </summary>
        MAX,
    }
}
