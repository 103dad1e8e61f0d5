/*
 * Numbers the countries from 1, so a default zero names no member; MAX follows YAMATOJIMA at 14.
 */
namespace Ord.Common.Enum
{
    public enum eCOUNTRY
    {
        D = 1,
        THE_ETAL,
        SUNPLATE,
        MIRABERG,
        YGGDRASILL,
        NORTHSNOW,
        GOBLIN_COLONY,
        GNOME_STRONGHOLD,
        MOUNTAIN_CORRIDOR,
        ALT_HASEN,
        VERDANTTREES,
        GREAT_STUMP,
        YAMATOJIMA,
        MAX
    }
}
