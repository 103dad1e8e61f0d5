/*
 * Client-wide enums for server choice, battle results and modes, party membership, deck selection,
 * effect phases, input, layers, log colors, movement state and navigation areas.
 */
namespace Ord.Client
{
    public enum eACCESSPOINT
    {
        RELEASE,
        STAGING,
        VPS,
        LAN,
        LOCAL,
    }

    public enum eBATTLECONCLUSION
    {
        WIN_NORMAL,
        WIN_PERFECT,
        LOSE,
    }

    public enum eBATTLECONDITION
    {
        /// <summary>
        /// Values start at 2, not 0, so default(eBATTLECONDITION) matches no member.
        /// </summary>
        DEFEAT_ALLENEMY = 2,
        DEFEAT_ENEMYPARTY = 3,
        FIGHTGAUGEFULL = 4,
        TEAMBATTLEPOINT = 5,
    }

    public enum eBATTLEMODE
    {
        WORLD,
        SINGLE,
        EVENT,
        TRAINING,
        UNKNOWN,
    }

    public enum eBELONGPARTY
    {
        PLAYER,
        FRIEND,
        ENEMY,
        NONE,
        UNKNOWN,
    }

    public enum eDECKSELECT
    {
        /// <summary>
        /// Each deck is one bit, so selections combine with bitwise OR; for example, DECK0 | DECK2
        /// is 5.
        /// </summary>
        DECK0  = 1 << 0,
        DECK1  = 1 << 1,
        DECK2  = 1 << 2,
        DECK3  = 1 << 3,
        DECK4  = 1 << 4,
        DECK5  = 1 << 5,
        DECK6  = 1 << 6,
        DECK7  = 1 << 7,
        DECK8  = 1 << 8,
        DECK9  = 1 << 9,
        DECK10 = 1 << 10,
        DECK11 = 1 << 11,
        DECK12 = 1 << 12,
        DECK13 = 1 << 13,
        DECK14 = 1 << 14,
    }

    public enum eEFFECTSET
    {
        READY,
        TRIGGER,
        EFFECTIVE,
        END,
        HIT,
    }

    public enum eFINGER
    {
        LEFT,
        RIGHT,
        MIDDLE,
        FALL,
        /// <summary>
        /// MAX is 4, the count of the members before it.
        /// </summary>
        MAX,
    }

    public enum eIGNOREBIT : uint
    {
        /// <summary>
        /// GENERIC is the empty mask; the other members are single bits in a uint.
        /// </summary>
        GENERIC  = 0,
        MINE     = 1 << 0,
        FRIEND   = 1 << 1,
        ENEMY    = 1 << 2,
        CREATURE = 1 << 3,
    }

    public enum eINRANGEPARTYSHAPE
    {
        CIRCLE,
        RECTANGLE,
    }

    public enum eINRANGEPARTYTYPE
    {
        PARTYID,
        FRIEND,
        ENEMY,
        SELECTION,
    }

    public enum eLANGUAGE
    {
        SETTING,
        JAPANESE,
        ENGLISH,
        CHINESE_TRADITIONAL,
    }

    public enum eLAYER
    {
        /// <summary>
        /// Values are layer indices and leave gaps; MAX is 32, Unity's layer count, and the mask
        /// for a layer is 1 &lt;&lt; (int)value.
        /// </summary>
        DEFAULT        = 0,
        TRANSPARENTFX  = 1,
        IGNORE_RAYCASt = 2,
        WATER          = 4,
        UI             = 5,
        DEBUGPRIM      = 8,
        EFFECT         = 13,
        EASTTEAM       = 14,
        WESTTEAM       = 15,
        LNGFOG         = 17,
        PLAYOBJ        = 18,
        FOGTOMDL       = 19,
        FoW            = 30,
        MAX            = 32,
    }

    public enum eLOGCOLOR
    {
        r,
        g,
        b,
        c,
        y,
        m,
        o,
        w,
    }

    public enum eMOVESTAT
    {
        NONE,
        FREE,
        PREATTACK,
        ATTACKING,
        POSTATTACK,
        DAMAGE,
        /// <summary>
        /// MAX is 6, the number of states before it.
        /// </summary>
        MAX,
    }

    public enum eNAVIAREABIT : uint
    {
        /// <summary>
        /// GENERIC means no bits are set; the rest are single bits that can be combined.
        /// </summary>
        GENERIC     = 0,
        WALKABLE    = 1 << 0,
        NOTWALKABLE = 1 << 1,
        JUMP        = 1 << 2,
        OFFMESHAREA = 1 << 3,
        NOOUTFORCE  = 1 << 4,
    }

    public enum ePARTYCATEGORY
    {
        PLAYER,
        USER,
        USER_GHOST,
        NPC_GHOST,
        NONE,
        UNKNOWN,
    }
}
