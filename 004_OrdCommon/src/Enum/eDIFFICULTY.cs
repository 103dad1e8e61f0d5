/*
 * Numbers difficulties from 1; EASY comes last at 5, above NORMAL at 2.
 */
namespace Ord.Common.Enum
{
    public enum eDIFFICULTY
    {
        D = 1,
        NORMAL,
        HARD,
        NIGHTMARE,
        EASY,

        MAX     // 最大数
    }
}
