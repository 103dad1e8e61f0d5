namespace Ord.Common
{
    /// <summary>
    /// マナ増加条件
    /// </summary>
    public enum eMANA_UP_ACTION : byte
    {
        /// <summary>
        /// ギミックによるマナ増加
        /// </summary>
        GIMMICK,
        
        /// <summary>
        /// スキルによるマナ増加
        /// </summary>
        SKILL,

        /// <summary>
        /// 自爆による増加
        /// </summary>
        UNIT_SELF_DEFEAT,
    }
}
