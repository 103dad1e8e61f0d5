/*
 * Numbers CPU levels from 1; eCPU_AI and eCPU_AI_MAP share names and values, so a cast between
 * them keeps each name.
 */
namespace Ord.Common.Enum
{
    public enum eCPU_AI
    {
        D = 1,
        AMATUR,
        EASY,
        NORMAL,
        HARD,
        VERY_HARD,
        GOD,
        MAX,
    }

    public enum eCPU_AI_MAP
    {
        D = 1,
        AMATUR,
        EASY,
        NORMAL,
        HARD,
        VERY_HARD,
        GOD,
        MAX,
    }

    /// <summary>
    /// Numbers differ here: HARD_A is 6, while HARD in the enums above is 5.
    /// </summary>
    public enum eCPU_AI_SKILL
    {
        D = 1,
        AMATUR,
        EASY,
        NORMAL_A,
        NORMAL_B,
        HARD_A,
        HARD_B,
        MAX,
    }
}
