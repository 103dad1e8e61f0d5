/*
 * Numbers elements from 1: NONE is 2 rather than zero, and MAX is 10.
 */
namespace Ord.Common.Enum
{
    public enum eELEMENT
    {
        D = 1,
        NONE,
        BLOW,
        SLASH,
        MAGIC,
        SHOT,
        BREATH,
        ALL_ELEMENTS,
        COUNTER_ELEMENTS,
        MAX
    }
}
