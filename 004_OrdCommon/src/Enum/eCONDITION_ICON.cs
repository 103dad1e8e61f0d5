namespace Ord.Common.Enum
{
    public enum eCONDITION_ICON
    {
        D = 1,
        BUFF_ICON_CONDITION,
        DEBUFF_ICON_CONDITION,
        DAMAGE_OVER_TIME_ICON_CONDITION,
        NONPLAY_SKILL_ICON_CONDITION,
        CROWD_CONTROL_ICON_CONDITION,
        HP_REGE,
        SEAL_NORMAL_ATTACK,
        N_DEF_BUFF,
        N_DEF_DEBUFF,
        S_EF_BUFF,
        S_EF_DEBUFF,
        S_DEF_BUFF,
        S_DEF_DEBUFF,
        MS_BUFF,
        MS_DEBUFF,
        V_BUFF,
        V_DEBUFF,
        S_GAGUE_BUFF,
        S_GAGUE_DEBUFF,
        CAP_BUFF,
        CAP_DEBUFF,
        DEBUFF_CLEAN,
        BUFF_CLEAN,
        SEAL_M,
        FIRE,
        N_ATK_BUFF,
        NATK_DEBUFF,
        MAX
    }
}
