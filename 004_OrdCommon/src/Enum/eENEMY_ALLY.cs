/*
 * Numbers sides from 1, so ERROR is 1 and a default zero matches no member.
 */
namespace Ord.Common.Enum
{
    public enum eENEMY_ALLY
    {
        ERROR = 1,
        ENEMY,
        ALLY,
        ALL,
        MAX
    }
}
