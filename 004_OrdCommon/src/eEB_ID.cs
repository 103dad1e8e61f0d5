namespace Ord.Common
{
    /// <summary>
    /// eEventBlock識別用
    /// </summary>
    public enum eEB_ID : byte
    {
        /// <summary>
        /// 入室
        /// </summary>
        EBJoin,
        
        /// <summary>
        /// EBBattlePoint
        /// </summary>
        EBBattlePoint,

        /// <summary>
        /// ユニットの生誕
        /// </summary>
        EBUnitBirth,

        /// <summary>
        /// バフ開始
        /// </summary>
        EBBuffStart,

        /// <summary>
        /// バフ終了
        /// </summary>
        EBBuffEnd,

        /// <summary>
        /// マナ
        /// </summary>
        EBMana,

        /// <summary>
        /// マナ増加
        /// </summary>
        EBManaUp,

        /// <summary>
        /// 攻撃
        /// </summary>
        EBAttack,

        /// <summary>
        /// スキルの攻撃
        /// </summary>
        EBSkillAttack,

        /// <summary>
        /// スキルのバフ
        /// </summary>
        EBSkillBuff,

        /// <summary>
        /// スキルの回復
        /// </summary>
        EBSkillHeal,

        /// <summary>
        /// ユニットの死亡
        /// </summary>
        EBUnitDeath,

        /// <summary>
        /// スキルの使用
        /// </summary>
        EBSkillUse
    }
}
