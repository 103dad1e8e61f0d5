namespace Ord.Common
{
    /// <summary>
    /// プレイヤータイプ
    /// </summary>
    public enum ePLAYERTYPE : byte
    {
        /// <summary>
        /// Starts at 1, so PC = 2 and MAX = 7. A value of 0 is not a member.
        /// </summary>
        D = 1,
        PC,
        NPC,
        GHOST,
        DUMMY_GHOST,
        LEAVER_GHOST,
        MAX
    }
}
