namespace Ord.Common
{
    /// <summary>
    /// プレイヤータイプ
    /// </summary>
    public enum ePLAYERTYPE : byte
    {
        /// <summary>
        /// Starts at 1, so HUMAN_PLAYER = 2 and MAX = 8. A value of 0 is not a member.
        /// </summary>
        NULL_PLAYER = 1,
        HUMAN_PLAYER,
        NPC,
        MEMBER_GHOST_NOACHIEVEMENT,
        MEMBER_GHOST_DUMMY,
        READY_TO_GO_GHOST,
        MYGHOST,
        MAX
    }
}
