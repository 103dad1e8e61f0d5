/*
 * Represents one skill effect factor that an attacker has applied to a target, and supplies static
 * helpers that map status bit-flag combinations to battle-log text, condition icons and effect
 * categories. One of the two Init overloads fills the fields, rejects the effect if the target
 * resists it, stores an absolute expiry tick in m_iTimeOut, and calls StartEffective.
 * StartEffective starts the looping EFFECTIVE visual, awards assist points and logs the buff
 * start. UpdateEffective is meant to be called once per tick: it counts ticks to pulse HP damage,
 * HP recovery or skill pooling about once per second. EndEffective removes the loop visual, plays
 * the END and HIT visuals, applies zero-duration effects at once and logs the end, while
 * SuspendEffective and Dispose only remove the loop visual.
 */
using UnityEngine;
using System.Collections.Generic;

using Ord.Client;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Component;
using Ord.Client.Render;
using Ord.Client.Render.Effect;

namespace Ord.Client.Battle {
// スキルEffectから来た要求を纏める

public class CSkillStick {
  // 色々と省略形で書きすぎたと俺的に反省。

  // bfIsHPDamage
  public static eUNIT_STATUS_B s_bfIsHPDamage =
    eUNIT_STATUS_B.HP | eUNIT_STATUS_B.NEGATIVE;

  // bfIsHPRecover
  public static eUNIT_STATUS_B s_bfIsHPRecover =
    eUNIT_STATUS_B.HP | eUNIT_STATUS_B.POSITIVE;

  // bfIsCoolTimerRecover
  public static eUNIT_STATUS_B s_bfIsHPSkillCD =
    eUNIT_STATUS_B.SKILL_EFFECT_TIME | eUNIT_STATUS_B.POSITIVE;

  // bfIsStun
  public static eUNIT_STATUS_B s_bfIsStun =
    eUNIT_STATUS_B.SEAL | eUNIT_STATUS_B.MOVE_SPEED | eUNIT_STATUS_B.ATTACK_POWER;

  // bfIsClearBuff
  public static eUNIT_STATUS_B s_bfIsClearBuff =
    eUNIT_STATUS_B.CLEAR_CONDITION | eUNIT_STATUS_B.NEGATIVE;

  // bfIsClearDeBuff
  public static eUNIT_STATUS_B s_bfIsClearDeBuff =
    eUNIT_STATUS_B.CLEAR_CONDITION | eUNIT_STATUS_B.POSITIVE;


  ///////////////////////////////////////////////////////////// class Field //

  public static Dictionary<eUNIT_STATUS_B, eB_LOG_TEXT> s_dtBattleLogSkill =
      new Dictionary<eUNIT_STATUS_B, eB_LOG_TEXT>() {
    // 減少.
    {eUNIT_STATUS_B.HP | eUNIT_STATUS_B.NEGATIVE           ,eB_LOG_TEXT.POISON},
    {eUNIT_STATUS_B.ATTACK_POWER | eUNIT_STATUS_B.NEGATIVE          ,eB_LOG_TEXT.ATK_DOWN},
    {eUNIT_STATUS_B.DEFENCE_POWER | eUNIT_STATUS_B.NEGATIVE          ,eB_LOG_TEXT.DEF_DOWN},
    {eUNIT_STATUS_B.PHY_DAMAGE | eUNIT_STATUS_B.NEGATIVE   ,eB_LOG_TEXT.ATK_DOWN},
    {eUNIT_STATUS_B.REGENE | eUNIT_STATUS_B.NEGATIVE       ,eB_LOG_TEXT.POISON},
    {eUNIT_STATUS_B.SKILL_POWER | eUNIT_STATUS_B.NEGATIVE ,eB_LOG_TEXT.S_ATK_DOWN},
    {eUNIT_STATUS_B.SKILL_DAMAGE_RESIST | eUNIT_STATUS_B.NEGATIVE       ,eB_LOG_TEXT.S_DEF_DOWN},
    {eUNIT_STATUS_B.SKILL_EFFECT_TIME | eUNIT_STATUS_B.NEGATIVE        ,eB_LOG_TEXT.S_EF_TIME_DOWN},
    {eUNIT_STATUS_B.MAX_HP | eUNIT_STATUS_B.NEGATIVE       ,eB_LOG_TEXT.CAP_DOWN},
    {eUNIT_STATUS_B.MOVE_SPEED | eUNIT_STATUS_B.NEGATIVE        ,eB_LOG_TEXT.MS_DOWN},
    {eUNIT_STATUS_B.CRITICAL | eUNIT_STATUS_B.NEGATIVE     ,eB_LOG_TEXT.ATK_DOWN},
    {eUNIT_STATUS_B.AVOID_NORMAL_ATTACK | eUNIT_STATUS_B.NEGATIVE        ,eB_LOG_TEXT.ATK_AVO},
    {eUNIT_STATUS_B.CLEAR_CONDITION | eUNIT_STATUS_B.NEGATIVE         ,eB_LOG_TEXT.BUFF_CLEAR},
    // 増加.
    {eUNIT_STATUS_B.HP | eUNIT_STATUS_B.POSITIVE            ,eB_LOG_TEXT.HP_HEAL},
    {eUNIT_STATUS_B.ATTACK_POWER | eUNIT_STATUS_B.POSITIVE           ,eB_LOG_TEXT.ATK_UP},
    {eUNIT_STATUS_B.DEFENCE_POWER | eUNIT_STATUS_B.POSITIVE           ,eB_LOG_TEXT.DEF_UP},
    {eUNIT_STATUS_B.MOVE_SPEED | eUNIT_STATUS_B.POSITIVE         ,eB_LOG_TEXT.MS_UP},
    {eUNIT_STATUS_B.CRITICAL | eUNIT_STATUS_B.POSITIVE      ,eB_LOG_TEXT.ATK_UP},
    {eUNIT_STATUS_B.AVOID_NORMAL_ATTACK | eUNIT_STATUS_B.POSITIVE         ,eB_LOG_TEXT.ATK_AVO},
    {eUNIT_STATUS_B.AVOID_SKILL_ATTACK | eUNIT_STATUS_B.POSITIVE     ,eB_LOG_TEXT.S_ATK_AVO},
    {eUNIT_STATUS_B.SKILL_CHARGE_SPEED | eUNIT_STATUS_B.POSITIVE     ,eB_LOG_TEXT.S_CH_SP_UP},
    {eUNIT_STATUS_B.REGENE | eUNIT_STATUS_B.POSITIVE        ,eB_LOG_TEXT.HP_HEAL},
    {eUNIT_STATUS_B.PHY_DAMAGE | eUNIT_STATUS_B.POSITIVE    ,eB_LOG_TEXT.ATK_UP},
    {eUNIT_STATUS_B.MAX_HP | eUNIT_STATUS_B.POSITIVE        ,eB_LOG_TEXT.CAP_UP},
    {eUNIT_STATUS_B.SKILL_DAMAGE_RESIST | eUNIT_STATUS_B.POSITIVE        ,eB_LOG_TEXT.S_DEF_UP},
    {eUNIT_STATUS_B.SKILL_POWER | eUNIT_STATUS_B.POSITIVE  ,eB_LOG_TEXT.S_ATK_UP},
    {eUNIT_STATUS_B.SKILL_EFFECT_TIME | eUNIT_STATUS_B.POSITIVE         ,eB_LOG_TEXT.S_EF_TIME_UP},
    {eUNIT_STATUS_B.CLEAR_CONDITION | eUNIT_STATUS_B.POSITIVE          ,eB_LOG_TEXT.CLEAN},
    //State.
    {eUNIT_STATUS_B.SEAL | eUNIT_STATUS_B.MOVE_SPEED | eUNIT_STATUS_B.ATTACK_POWER ,eB_LOG_TEXT.STUN},
    {eUNIT_STATUS_B.SEAL | eUNIT_STATUS_B.MOVE_SPEED         ,eB_LOG_TEXT.MS_DOWN},
    {eUNIT_STATUS_B.SEAL | eUNIT_STATUS_B.ATTACK_POWER           ,eB_LOG_TEXT.ATK_SEAL},
  };
  /////////////////////////////////////////////////////////// class Method //

  public static eCONDITION_ICON ToContidionIcon(eUNIT_STATUS_B bfStatusFactor)
  {
    // SEAL is tested first. SEAL with MOVE_SPEED gives the crowd-control icon even when
    // ATTACK_POWER is also set, so the stun mask SEAL|MOVE_SPEED|ATTACK_POWER maps to
    // CROWD_CONTROL. SEAL with neither bit falls through to the checks below.
    if ((bfStatusFactor & eUNIT_STATUS_B.SEAL) != 0)
    { // 状態異常.
      if ((bfStatusFactor & eUNIT_STATUS_B.MOVE_SPEED) != 0)
      {
        return eCONDITION_ICON.CROWD_CONTROL_ICON_CONDITION;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.ATTACK_POWER) != 0)
      {
        return eCONDITION_ICON.SEAL_NORMAL_ATTACK;
      }
    }

    // With POSITIVE set, the first matching stat bit in this order wins. For example,
    // HP|ATTACK_POWER|POSITIVE yields HP_REGE, because HP is checked before ATTACK_POWER.
    if ((bfStatusFactor & eUNIT_STATUS_B.POSITIVE) != 0)
    {
      if ((bfStatusFactor & eUNIT_STATUS_B.HP) != 0)
      {
        return eCONDITION_ICON.HP_REGE;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.ATTACK_POWER) != 0)
      {
        return eCONDITION_ICON.N_ATK_BUFF;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.DEFENCE_POWER) != 0)
      {
        return eCONDITION_ICON.N_DEF_BUFF;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.MOVE_SPEED) != 0)
      {
        return eCONDITION_ICON.MS_BUFF;
      }

      else if ((bfStatusFactor & eUNIT_STATUS_B.CRITICAL) != 0)
      {
        return eCONDITION_ICON.UP_CRITICAL;
      }

      else if ((bfStatusFactor & eUNIT_STATUS_B.AVOID_NORMAL_ATTACK) != 0)
      {
        return eCONDITION_ICON.UP_AVOID;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.CLEAR_CONDITION) != 0)
      {
        return eCONDITION_ICON.DEBUFF_CLEAN;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.PHY_DAMAGE) != 0)
      {
        return eCONDITION_ICON.S_EF_BUFF;
      }

      else if ((bfStatusFactor & eUNIT_STATUS_B.MAX_HP) != 0)
      {
        return eCONDITION_ICON.S_GAGUE_BUFF;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.SKILL_POWER) != 0)
      {
        return eCONDITION_ICON.S_EF_BUFF;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.AVOID_SKILL_ATTACK) != 0)
      {
        return eCONDITION_ICON.N_DEF_BUFF;
      }
      else if ((bfStatusFactor & eUNIT_STATUS_B.SKILL_CHARGE_SPEED) != 0)
      {
        return eCONDITION_ICON.S_GAGUE_BUFF;
      }
      // A positive factor whose stat bit is not in the chain above, such as
      // SKILL_EFFECT_TIME|POSITIVE, gets the generic buff icon.
      return eCONDITION_ICON.BUFF_ICON_CONDITION;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.HP) != 0)
    {
      // Without POSITIVE, any recognised stat bit is treated as a debuff, whether or not NEGATIVE
      // is set. For example, HP|NEGATIVE gives the damage-over-time icon.
      return eCONDITION_ICON.DAMAGE_OVER_TIME_ICON_CONDITION;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.ATTACK_POWER) != 0)
    {
      return eCONDITION_ICON.NATK_DEBUFF;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.DEFENCE_POWER) != 0)
    {
      return eCONDITION_ICON.N_DEF_DEBUFF;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.MOVE_SPEED) != 0)
    {
      return eCONDITION_ICON.MS_DEBUFF;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.CRITICAL) != 0)
    {
      return eCONDITION_ICON.DOWN_CRITICAL;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.AVOID_NORMAL_ATTACK) != 0)
    {
      return eCONDITION_ICON.DOWN_AVOID;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.PHY_DAMAGE) != 0)
    {
      return eCONDITION_ICON.S_EF_DEBUFF;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.SKILL_POWER) != 0)
    {
      return eCONDITION_ICON.S_EF_DEBUFF;
    }
    else if ((bfStatusFactor & eUNIT_STATUS_B.CLEAR_CONDITION) != 0)
    {
      return eCONDITION_ICON.BUFF_CLEAN;
    }
    // Reached for zero, for SEAL alone, and for non-positive bits not tested above, such as
    // SKILL_EFFECT_TIME|NEGATIVE.
    return eCONDITION_ICON.NONE;
  }

  /// <summary>
  /// ステータスを、処理のカテゴリに置き換える。
  /// </summary>
  public static eSKILLCATEGORY ToCategory(eUNIT_STATUS_B bfStatusFactor)
  {
    // HP系なら、
    if ((bfStatusFactor & eUNIT_STATUS_B.HP) != 0)
    {
      // The HP bit decides the category before any other bit is looked at. HP with POSITIVE is
      // recovery; every other HP combination, even one without NEGATIVE, is damage.
      if ((bfStatusFactor & eUNIT_STATUS_B.POSITIVE) != 0)
      {
        return eSKILLCATEGORY.HPRECOVER;
      }
      else
      {
        return eSKILLCATEGORY.HPDAMAGE;
      }
    }

    // CLEAR_CONDITION and SEAL are not in this mask, so a clear factor or a bare SEAL falls
    // through to UNKNOWN.
    if ((bfStatusFactor & (
        eUNIT_STATUS_B.ATTACK_POWER |
        eUNIT_STATUS_B.DEFENCE_POWER |
        eUNIT_STATUS_B.MOVE_SPEED |
        eUNIT_STATUS_B.CRITICAL |
        eUNIT_STATUS_B.AVOID_NORMAL_ATTACK |
        eUNIT_STATUS_B.SKILL_EFFECT_TIME |
        eUNIT_STATUS_B.PHY_DAMAGE |
        eUNIT_STATUS_B.SKILL_CHARGE_SPEED |
        eUNIT_STATUS_B.AVOID_SKILL_ATTACK |
        eUNIT_STATUS_B.SKILL_DAMAGE_RESIST |
        eUNIT_STATUS_B.SKILL_POWER |
        eUNIT_STATUS_B.MAX_HP)) != 0)
    {
      // SEAL counts as negative here, so the stun mask SEAL|MOVE_SPEED|ATTACK_POWER is a DEBUFF
      // even without the NEGATIVE bit.
      if(((bfStatusFactor & eUNIT_STATUS_B.NEGATIVE) != 0) || ((bfStatusFactor & eUNIT_STATUS_B.SEAL) != 0))
      {
        return eSKILLCATEGORY.DEBUFF;
      }
      else
      {
        return eSKILLCATEGORY.BUFF;
      }
    }
    // For example, CLEAR_CONDITION|POSITIVE returns UNKNOWN, so IsBuffing and IsDebuffing are both
    // false for it.
    return eSKILLCATEGORY.UNKNOWN;
  }

  /// <summary>
  /// スキルとしての初期化
  /// </summary>
  public bool Init(CBaseCaster cAttacker, CBody cTarget, int iFactorIdx, bool bAvoided)
  {
    // The attacker and target are stored before anything else, because IsResistCheck,
    // StartEffective and the later stages read these fields.
    m_cAttacker = cAttacker;
    m_cTarget = cTarget;
    m_bAvoided = bAvoided;

    // コンマの世界のFactorValueとDurationValue取得
    if(m_bAvoided)
    {
      // An avoided hit keeps zero value and zero duration. This makes IsPoison false for the
      // resist check, skips the per-tick pulses and the start log, and sends EndEffective down its
      // zero-duration path.
      m_fFactorValue = 0;
      m_fDuration = 0;
    }
    else
    {
      // The value is computed by the attacker for this particular target. The duration depends
      // only on the factor index.
      m_fFactorValue = cAttacker.GetSkillFactorValue(cTarget, iFactorIdx);
      m_fDuration = cAttacker.GetSkillDurationValue(iFactorIdx);
    }

    // Targeting, status bits, effect-set name, special behaviour and icon are all copied from the
    // attacker's current skill factor at this index.
    CSkillFactor cFactor = cAttacker.CurSkillFactor(iFactorIdx);

    // 効果を受けるターゲットを抽出
    m_bfTargetKind = cFactor.m_bfTargetKind;

    // Extract target realm
    m_eTargetNumber = cFactor.m_eTargetNum;

    // 効果を受けるステータスを抽出
    m_bfChangeStatus = cFactor.m_bfChangeStatus;

    // 見栄えのエフェクトセットを入手
    m_sEffectSet = cFactor.m_sHitEffect;

    // Selects special behaviour in StartEffective, UpdateEffective and EndEffective, such as
    // traps, move-only ticking, skill pooling, skill ID change and gauge reduction.
    m_eSpecialPromise = cFactor.m_eSpecialPromise;

    // This icon decides which assist points StartEffective awards, and it is written to the buff
    // start and end log events.
    m_eContidionIcon = cFactor.m_eContidionIcon;

    m_eElement = cAttacker.CurSkillSet.m_eAttribute;

    // Must run after m_bfChangeStatus and m_fDuration are set, because IsPoison and IsSealStatus
    // read them. On false, the object keeps the fields set so far but no visual or effect is
    // started.
    if(IsResistCheck(cTarget))
    {
      // 効果が無い敵なのでやめます。
      return false;
    }

    // For direct HP factors, the value is reduced by the target's skill defence plus the
    // attacker's pierce, with both the subtracted amount and the result clamped at zero. For
    // example, value 100, defence 30 and pierce -10 give 80. Defence 5 with pierce -10 gives -5,
    // clamped to 0, so the value stays 100.
    if (cFactor.IsDirectHP())
    {
      double v = m_cTarget.GetSkillFactorDefence() + m_cAttacker.GetResistPierce();
      if ( v < 0 )
      {
        v = 0;
      }
      m_fFactorValue -= v;
      if (m_fFactorValue < 0)
      {
        m_fFactorValue = 0;
      }
    }

    // スキルセットに一任する場所
    // (全て自分の持ち物である)そのスキルの使い方に依存して出す
    // エフェクトがnoneのものは、SkillUI単位の指定のエフェクトを出す。
    if (string.Compare(m_sEffectSet, "none", true) == 0)
    {
      // The comparison ignores case, so "None" or "NONE" also falls back to the skill set's own
      // effect set.
      m_sEffectSet = cAttacker.CurSkillSet.m_sEffectSet;
    }

    // スキルに持続時間附けて頂いた場合の処理。
    m_iTimeOut = CFixTime.AbsTime +
        CFixTime.FtoI(m_fDuration * CGameParam.Instance.Battle.SkillDurationFactor);

    // ここから延長時間
    if(!m_bAvoided && cAttacker)
    {
      // ビームの飛翔中とクリックから着弾までは、持続時間が伸びる
      CSkillEffectSet.CSkillEffectData eff = cAttacker.GetSkillEffectSetOne(eEFFECTSET.EFFECTIVE);
      // With EFFECTIVE effect data present, the timeout is extended by BulletTime for A-to-B or
      // delayed-render effects, and by CastTime otherwise.
      if(eff != null)
      {
        if(eff.m_isAtoB || eff.m_isRenderDelay)
        {
        // この時間が、弾速とか伸ばすと、確か着弾までのタイムラグの分に相当する。
        m_iTimeOut += CFixTime.FtoI(CGameParam.Instance.Battle.BulletTime);
        }
        else
        {
            m_iTimeOut += CFixTime.FtoI(CGameParam.Instance.Battle.CastTime);
        }
      }
    }

    // Starting at 0 means the first UpdateEffective call already lands on a pulse, since 0 modulo
    // any interval is 0.
    m_iUpdateCount = 0;
    // -1 means no loop visual is active. DeleteLoopEffect only ends handles greater than zero.
    m_iEffectiveEffectNo = -1;

    // 効果を発動させる
    StartEffective();

    // True means the effect started. Callers can tell resisted factors apart by the false return.
    return true;
  }

  // ステータスからカテゴリを特定する初期化
  public bool Init(CBaseCaster cAttacker, CBody cTarget,
      double fValue, double fDuration,
      eTARGET_B bfFactorTarget, eTARGET_NUMBER eFactorNumber, eUNIT_STATUS_B bfFactorStatus,
      string sEffectSet, bool bAvoided)
  {
    // This overload takes all values directly. It does not assign m_eSpecialPromise,
    // m_eContidionIcon or m_eElement, so those keep whatever values the instance already holds.
    m_cAttacker = cAttacker;
    m_cTarget = cTarget;

    // ここで、ステトラ処理しちゃう。
    m_fFactorValue = fValue;
    m_fDuration = fDuration;
    m_bfTargetKind = bfFactorTarget;
    m_eTargetNumber = eFactorNumber;
    m_bfChangeStatus = bfFactorStatus;
    m_sEffectSet = sEffectSet;
    m_bAvoided = bAvoided;

    // Stataの、Statusのみ
    if (IsResistCheck(cTarget))
    {
      // 効果が無い敵なのでやめます。
      return false;
    }

    // 回避したら、残らないわな。
    if (m_bAvoided)
    {
      // Unlike the index-based overload, zeroing happens after the resist check, so an avoided
      // poison can still be rejected as resisted here.
      m_fFactorValue = m_fDuration = 0;
    }

    // 持続時間が、継続ダメージと関係なくなった
    m_iTimeOut = CFixTime.AbsTime + CFixTime.FtoI(m_fDuration);

    // Here the timeout uses the raw duration, with no SkillDurationFactor scaling and no bullet or
    // cast extension.
    m_iUpdateCount = 0;
    m_iEffectiveEffectNo = -1;

    // 効果を発動させる
    StartEffective();

    // True means the effect was started through StartEffective.
    return true;
  } //Init(String, ...) end.

  /// <summary>
  /// 状態異常で、封印に対する特効効果が発動する場合、スキルを発動しないようにする.
  /// </summary>
  private bool IsResistCheck(CBody cTarget)
  {
    // The three checks accumulate, so matching any one of them rejects the effect.
    bool bResult = false;
    // Poison means a timed factor with both HP and NEGATIVE bits. An instant HP hit is not blocked
    // by this resistance.
    if (cTarget.HaveStatusSealedResist(eUNIT_STATUS.HP)
      && IsPoison())
    {
      bResult = true;
    }

    // The stun mask contains both ATTACK_POWER and MOVE_SPEED with SEAL, so a resistance to either
    // seal blocks a whole stun.
    if (cTarget.HaveStatusSealedResist(eUNIT_STATUS.ATTACK_POWER)
      && IsSealStatus(eUNIT_STATUS.ATTACK_POWER))
    {
      bResult = true;
    }

    if (cTarget.HaveStatusSealedResist(eUNIT_STATUS.MOVE_SPEED)
      && IsSealStatus(eUNIT_STATUS.MOVE_SPEED))
    {
      bResult = true;
    }

    return bResult;
  }

  /// <summary>
  /// Only removes the loop visual through SuspendEffective. No END or HIT visuals play, and no
  /// status change is applied.
  /// </summary>
  public void Dispose()
  {
    SuspendEffective();
  }

  /// <summary>
  /// False when the attacker is not a CUnitBase, including when it is null, or when it is not the
  /// local player.
  /// </summary>
  private bool IsAttackerLocal()
  {
    CUnitBase u = m_cAttacker as CUnitBase;
    if (u == null || u.IsLocalPlayer() == false)
    {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Timed HP recovery is categorised as HPRECOVER, not BUFF, so regeneration has to be added
  /// separately. An instant heal counts as neither.
  /// </summary>
  public bool IsBuffing()
  {
    if ((ToCategory(m_bfChangeStatus) == eSKILLCATEGORY.BUFF) || IsRegene())
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Timed HP damage is categorised as HPDAMAGE, so poison is added separately here.
  /// </summary>
  public bool IsDebuffing()
  {
    if ((ToCategory(m_bfChangeStatus) == eSKILLCATEGORY.DEBUFF) || IsPoison())
    {
      return true;
    }
    return false;
  }

  public bool IsRegene()
  {
    // Both bits of the HP|POSITIVE mask must be present, and the duration must be positive.
    if (m_fDuration > 0 && (m_bfChangeStatus & s_bfIsHPRecover) == s_bfIsHPRecover)
    {
      return true;
    }
    return false;
  }

  public bool IsPoison()
  {
    // Same test as IsRegene, but with the HP|NEGATIVE mask.
    if (m_fDuration > 0 && (m_bfChangeStatus & s_bfIsHPDamage) == s_bfIsHPDamage)
    {
      return true;
    }
    return false;
  }


  public bool IsSealStatus(eUNIT_STATUS eStat)
  {
    // The check relies on eUNIT_STATUS value n lining up with bit n-1 of eUNIT_STATUS_B. For
    // example, a value of 3 tests bit 4 together with SEAL, and both must be set.
    eUNIT_STATUS_B bfCheck = (eUNIT_STATUS_B)(1 << ((int)eStat - 1)) | eUNIT_STATUS_B.SEAL;
    if ((m_bfChangeStatus & bfCheck) == bfCheck)
    {
      return true;
    }
    return false;
  }

  private bool IsTargetPoint()
  {
    // The effect set is looked up by name each time, so the result follows m_sEffectSet after any
    // "none" replacement in Init.
    CSkillEffectSet set = CRenderManager.GetSkillEffectSet(m_sEffectSet);
    if(set != null)
    {
      // Only the entry at index 2 of the set decides point targeting. It counts only when it has
      // an effect and its target type is POINT.
      CSkillEffectSet.CSkillEffectData data = set.SkillEffectData[2];
      if(data != null &&
         data.m_Effect != null &&
         data.m_eEffectTarget == eEFFECT_TARGET.POINT)
      {
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Point-targeted visuals play on the target body itself, and all others play on its Vehicle.
  /// </summary>
  private CBaseActor EffectTargetActor()
  {
    if(IsTargetPoint())
    {
      return m_cTarget;
    }
    // A null target gives null only on this path. IsTargetPoint returning true always returns
    // m_cTarget itself.
    return m_cTarget != null ? m_cTarget.Vehicle() : null;
  }


  /// <summary>
  /// Requires a non-null m_cTarget, because DispHPGauge and EffectTargetActor use it before any
  /// null check. The returned handle is kept so DeleteLoopEffect can stop the loop visual.
  /// </summary>
  public void StartEffective()
  {
    // ターゲットキャラクターを強制描画。中で描画OKフラグをオンにしてるだけ。
    m_cTarget.DispHPGauge();

    // ターゲットキャラクターに効果発動
    // ここで出した値を、UnitEffectSetを通じて、StartEffect了解出来る。
    m_iEffectiveEffectNo = EffectTargetActor().StartEffectSetOne(
          m_sEffectSet,
          eEFFECTSET.EFFECTIVE,
          m_cAttacker == null ? null : m_cAttacker.Vehicle(),
          m_cTarget == null ? null : m_cTarget.Vehicle());

    // この条件は、ステトラのバフデバフすべて、効果がある場合には
    // バトルログに載せている
    CUnitBase cAttacker = m_cAttacker as CUnitBase;
    CUnitBase cTarget = m_cTarget as CUnitBase;
    // Points and logging apply only when both attacker and target are CUnitBase. Other casters or
    // bodies skip straight to the trap step.
    if (cAttacker != null && cTarget != null)
    {
      if (Mathd.Abs(m_fFactorValue) > 0)
      {
        // Only timed effects award points and write the start log here. Zero-duration effects are
        // handled in EndEffective.
        if ( m_fDuration > 0 )
        {
          switch(m_eContidionIcon)
          {
            case eCONDITION_ICON.BUFF_ICON_CONDITION:
            case eCONDITION_ICON.N_DEF_BUFF:
            case eCONDITION_ICON.S_EF_BUFF:
            case eCONDITION_ICON.S_GAGUE_BUFF:
            case eCONDITION_ICON.MS_BUFF:
            case eCONDITION_ICON.UP_CRITICAL:
            case eCONDITION_ICON.S_DEF_BUFF:
            case eCONDITION_ICON.UP_AVOID:
            case eCONDITION_ICON.N_ATK_BUFF:
              // Buff assist is awarded only when the target is on the same team but in a different
              // party. Buffing one's own party earns nothing. The local player's position is the
              // skill range centre; otherwise Vector3d.zero is sent.
              if (cTarget.ParentParty().m_iPartyID != cAttacker.ParentParty().m_iPartyID &&
                  cTarget.m_eTeam == cAttacker.m_eTeam)
              {
                //バフ系.
                cAttacker.ParentParty().AddBP(eBATTLEPOINT_NAME.BUFF_ASSIST, (cAttacker.IsLocalPlayer())
                    ? cAttacker.GetSkillRangeCenter() : Vector3d.zero);
              }
              break;
            case eCONDITION_ICON.DEBUFF_ICON_CONDITION:
            case eCONDITION_ICON.DAMAGE_OVER_TIME_ICON_CONDITION:
            case eCONDITION_ICON.NONPLAY_SKILL_ICON_CONDITION:
            case eCONDITION_ICON.CROWD_CONTROL_ICON_CONDITION:
            case eCONDITION_ICON.N_DEF_DEBUFF:
            case eCONDITION_ICON.S_EF_DEBUFF:
            case eCONDITION_ICON.S_GAGUE_DEBUFF:
            case eCONDITION_ICON.MS_DEBUFF:
            case eCONDITION_ICON.DOWN_CRITICAL:
            case eCONDITION_ICON.S_DEF_DEBUFF:
            case eCONDITION_ICON.DOWN_AVOID:
            case eCONDITION_ICON.NATK_DEBUFF:
              // Debuff assist requires the target to be in a different party and on a different
              // team.
              if (cTarget.ParentParty().m_iPartyID != cAttacker.ParentParty().m_iPartyID &&
                  cTarget.m_eTeam != cAttacker.m_eTeam)
              {
                //デバフ系.
                cAttacker.ParentParty().AddBP(eBATTLEPOINT_NAME.DEBUFF_ASSIST, (cAttacker.IsLocalPlayer())
                    ? cAttacker.GetSkillRangeCenter() : Vector3d.zero);
              }
              break;
            // Icons not listed, such as SEAL_NORMAL_ATTACK, HP_REGE, DEBUFF_CLEAN, BUFF_CLEAN and
            // NONE, earn no points but are still logged below. The log stores the value as a
            // short, so fractions are dropped.
            default:
              break;
          }
          // ここから新戦闘履歴 // 戦闘シーンにも新戦闘履歴ありますねん。
          CCLConnect.BattleLog.AddEvent(new EBBuffStart((byte)(cTarget.m_iRenderUnitNo),
                                                      (byte)m_eContidionIcon,
                                                      (short)m_fFactorValue));
        }

        // Set for every nonzero value, timed or not, before later code can scale m_fFactorValue.
        m_fReallyValue = Mathd.Abs(m_fFactorValue);
      }
    }
    // コンディション対応.
    if (cTarget != null && m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.STATIONARY_SKILL)
    {
        // Stationary skills record the target party's position and rotation, and reuse the factor
        // value as the trap ID. EndEffective and OneShotHitEffect use the saved position. The
        // target must be a CUnitBase to reach this step.
        m_vInstallPos = new Vector3d( cTarget.ParentParty().m_tTransform.position );
        m_qInstallRot = cTarget.ParentParty().m_tTransform.rotation;
        m_iInstallID = (int)m_fFactorValue;
        cTarget.InstallTrap();
    }
  }

  /// <summary>
  /// 有効性を持続時間、更新する
  /// </summary>
  public void UpdateEffective()
  {
    // もしターゲットが破棄されていたり死んでいたら、効果を切る
    if (m_cTarget == null || !m_cTarget.IsFighting())
    {
      // A missing or non-fighting target returns before the counter increments, so pending
      // per-second pulses pause instead of being skipped.
      return;
    }

    if(m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.SKILL_AFFECT_WHILE_MOVING)
    {
      CUnitBase cu = m_cTarget as CUnitBase;
      if(cu != null)
      {
        // For move-only effects, a zero XZ last step skips the whole tick, counter included, so
        // the effect only advances while the party is moving.
        if(CMath.IsInfiniteZero(CMath.sqLengthXZ(cu.ParentParty().LastStep)))
        {
          return;
        }
      }
    }

    // Only timed, nonzero effects pulse. Zero-duration effects are applied once in EndEffective
    // instead.
    if (m_fDuration > 0 && Mathd.Abs(m_fFactorValue) > 0)
    {
      if ((m_bfChangeStatus & s_bfIsHPDamage) == s_bfIsHPDamage)
      {
        // ds is the number of ticks in one second. For example, if ds were 30, pulses would fire
        // at counts 0, 30, 60 and so on.
        int ds = CFixTime.FtoI(1);
        if (ds > 0 && (m_iUpdateCount % ds) == 0) //1秒に一回
        {
          // Dividing by duration+1 spreads the total over the pulses at 0, 1, ..., d seconds when
          // updates run the whole duration. For example, 60 over 5 seconds gives 10 per pulse.
          double dPie = (m_fFactorValue) / (m_fDuration + 1);
          // Damage is queued through the target vehicle's damage info, not subtracted directly.
          m_cTarget.Vehicle().m_cDamageInfo.ReserveHPDamage(
            m_cAttacker, m_cTarget, dPie, true, true);
        }
      }
      if ((m_bfChangeStatus & s_bfIsHPRecover) == s_bfIsHPRecover)
      {
        int ds = CFixTime.FtoI(1);
        if (ds > 0 && (m_iUpdateCount % ds) == 0) //1秒に一回
        {
          double dPie = (m_fFactorValue) / (m_fDuration + 1);
          // Recovery is applied directly to the target, without the damage queue.
          m_cTarget.RecoverHP(dPie, m_cAttacker, true);							//SEは、出さない。
        }
      }

      if (m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.APPEAR_SKILL_EFFECT_EVERY_1_SEC)
      {
        if (m_cAttacker != null)
        {
          // For this special effect, the factor value is read as a skill ID, and the loop searches
          // for it from setting index 1, so index 0 is never pooled.
          int iPow = (int)(m_fFactorValue);
          for (int iIdx = 1; iIdx < m_cAttacker.m_cNormalSkills.m_iSettings; ++iIdx)
          {
            CSkillSetting skill = m_cAttacker.GetSkillSet(iIdx);
            if (skill.m_iID == iPow)
            {
              // The pooling interval is the matched skill's Charge_coefficient in seconds,
              // converted to ticks. An interval below one tick means it never pools.
              int ds = CFixTime.FtoI(skill.SkillMD.Charge_coefficient);
              if (ds > 0 && (m_iUpdateCount % ds) == 0) //基準値間隔
              {
                m_cAttacker.AddPoolSkill(iIdx);
              }
              // Stops at the first matching ID, whether or not this tick fell on the interval.
              break;
            }
          }
        }
      }
    }

    // Counts every tick that passed the early checks, so pulses are spaced by processed ticks, not
    // by wall time.
    ++m_iUpdateCount;
  }

  /// <summary>
  /// The loop visual is deleted before the target null check, so it is removed even when the target
  /// has vanished.
  /// </summary>
  public void EndEffective()
  {
    // ループエフェクトの消去
    DeleteLoopEffect();

    // ターゲットが消滅していたら、処理を中止する。
    if(m_cTarget == null)
    {
      return;
    }

    //------------------ 最終効果終端エフェクト ------------------//

      // 着弾したルアー召喚だけは、位置を覚えてなくちゃいかんから、
    if(IsTargetPoint())
    {
      // Point-targeted END and HIT visuals spawn at m_vInstallPos, which StartEffective sets only
      // for stationary skills. Otherwise the field keeps its existing value.
      CUnitEffect.Birth(
           CRenderManager.GetSkillEffectSet(m_sEffectSet),
           eEFFECTSET.END,
           m_cAttacker,
           null,
           m_vInstallPos);

      CUnitEffect.Birth(
           CRenderManager.GetSkillEffectSet(m_sEffectSet),
           eEFFECTSET.HIT,
           m_cAttacker,
           null,
           m_vInstallPos);
    }
    else
    {
      // Non-point effects play END then HIT on the same actor that showed the loop visual.
      EffectTargetActor().StartEffectSetOne(
        m_sEffectSet, eEFFECTSET.END,
        m_cAttacker == null ? null : m_cAttacker.Vehicle(),
        m_cTarget == null ? null : m_cTarget.Vehicle());

      EffectTargetActor().StartEffectSetOne(
        m_sEffectSet, eEFFECTSET.HIT,
        m_cAttacker == null ? null : m_cAttacker.Vehicle(),
        m_cTarget == null ? null : m_cTarget.Vehicle());
    }

    //------------------//------------------//------------------//------------------//

    // その場ですぐ反映するための処理。
    if (m_fDuration == 0)
    {
      // The zero-duration path covers both instant factors and avoided hits from the index-based
      // Init, because that overload zeroes their duration.
      m_fReallyValue = Mathd.Abs(m_fFactorValue);
      // ステータスに状態異常: Status_Mdが入っていない場合、
      // statusのパラメータはそのままStatusに入ってくる
      // つまり直に割り込んでくる
      if ((m_bfChangeStatus & s_bfIsHPDamage) == s_bfIsHPDamage)
      {
        // Damage is taken as an absolute value, scaled, then offset. For example, -40 becomes 40,
        // times a factor of 1.5 gives 60, plus an addition of 5 gives 65. The scaled value
        // overwrites m_fFactorValue and is also what the end log records.
        m_fFactorValue = Mathd.Abs(m_fFactorValue);

        // ダメージ調整バランス
        m_fFactorValue *= CGameParam.Instance.Battle.SkillDamageFactor;
        // ダメージ値にダメージ追加値を加算して得る
        m_fFactorValue += CGameParam.Instance.Battle.SkillDamageAddition;

        // Unlike the per-tick pulse, this call passes false as its last argument.
        m_cTarget.Vehicle().m_cDamageInfo.ReserveHPDamage(m_cAttacker, m_cTarget, m_fFactorValue, true, false);
      }
      if ((m_bfChangeStatus & s_bfIsHPRecover) == s_bfIsHPRecover)
      {
        // Instant healing uses the absolute value, and m_fReallyValue is then reset to 0.
        m_cTarget.RecoverHP(Mathd.Abs(m_fFactorValue), m_cAttacker); // M表記禁止!
        m_fReallyValue = 0;
      }

      // CLEAR_CONDITION|NEGATIVE strips the target's buffs. Debuff assist is awarded only if
      // something was removed and the target is an enemy in another party.
      if ((m_bfChangeStatus & s_bfIsClearBuff) == s_bfIsClearBuff)
      {
        if (m_cTarget.m_cSkillTotal.RemoveStatus_HaveBuff())
        {
          // 1Pというか、所属勢力の増減。
          if (m_cAttacker != null)
          {
            CUnitBase cAttacker = m_cAttacker as CUnitBase;
            CUnitBase cTarget = m_cTarget as CUnitBase;
            if (cAttacker != null && cTarget != null)
            {
              if(cTarget.ParentParty().m_iPartyID != cAttacker.ParentParty().m_iPartyID
                  && cTarget.m_eTeam != cAttacker.m_eTeam)
              {
                //デバフ系.
                cAttacker.ParentParty().AddBP(eBATTLEPOINT_NAME.DEBUFF_ASSIST, (cAttacker.IsLocalPlayer())
                    ? cAttacker.GetSkillRangeCenter() : Vector3d.zero);
              }
            }
          }
        }
      }
      // CLEAR_CONDITION|POSITIVE strips debuffs. Buff assist is awarded only if something was
      // removed and the target is a same-team unit in another party.
      if ((m_bfChangeStatus & s_bfIsClearDeBuff) == s_bfIsClearDeBuff)
      {
        if (m_cTarget.m_cSkillTotal.RemoveStatus_HaveDeBuff())
        {
          // 1Pというか、所属勢力の増減。
          if (m_cAttacker != null)
          {
            CUnitBase cAttacker = m_cAttacker as CUnitBase;
            CUnitBase cTarget = m_cTarget as CUnitBase;
            if (cAttacker != null && cTarget != null)
            {
              if(cTarget.ParentParty().m_iPartyID != cAttacker.ParentParty().m_iPartyID
                  && cTarget.m_eTeam == cAttacker.m_eTeam)
              {
                //バフ系.
                cAttacker.ParentParty().AddBP(eBATTLEPOINT_NAME.BUFF_ASSIST, (cAttacker.IsLocalPlayer())
                    ? cAttacker.GetSkillRangeCenter() : Vector3d.zero);
              }
            }
          }
        }
      }

      // スキルのみの場合、対処
      if (m_cTarget.IsUnit())
      {
        // IsUnit has just been checked, so u is expected to be a CUnitBase and is used without a
        // null check.
        CUnitBase u = m_cTarget as CUnitBase;
        // ここで、次のスキルを割り当ててやる
        if (m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.CHANGE_NEXT_SKILL_ID)
        {
          // The factor value is truncated to an integer and used as the new skill ID.
          u.ChangeSkillID((int)m_fFactorValue);
        }
        if (m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.SKILL_RECHARGE_X_SEC)
        {
          // The factor value is the number of seconds taken off the skill gauge. Debuff assist is
          // awarded only when the reduction succeeds and the target is an enemy in another party.
          if (u.ReduceSkillGauge_XSecond(m_fFactorValue))
          {
            // 1Pというか、所属勢力の増減。
            if (m_cAttacker != null)
            {
              CUnitBase cAttacker = m_cAttacker as CUnitBase;
              if (cAttacker != null)
              {
                if(u.ParentParty().m_iPartyID != cAttacker.ParentParty().m_iPartyID
                    && u.m_eTeam != cAttacker.m_eTeam)
                {
                  //デバフ系.
                  cAttacker.ParentParty().AddBP(eBATTLEPOINT_NAME.DEBUFF_ASSIST, (cAttacker.IsLocalPlayer())
                      ? cAttacker.GetSkillRangeCenter() : Vector3d.zero);
                }
              }
            }
          }
        }

        // マナコスト増減
        if ((m_bfTargetKind & eTARGET_B.MANA) != 0 )
        {
          // For MANA targets, the absolute value is added to the party's cost. The local player
          // also has the amount recorded as a mana-heal statistic.
          u.ParentParty().AddCost(Mathd.Abs(m_fFactorValue), false, eMANA_UP_ACTION.SKILL);
          if (u.IsLocalPlayer())
          {
            CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eSKILL_KEY.MANA_HEAL, (int)Mathd.Abs(m_fFactorValue));
          }
        }

        // SKILLならAPを回復する
        if ((m_bfChangeStatus & s_bfIsHPSkillCD) == s_bfIsHPSkillCD)
        {
          // SKILL_EFFECT_TIME|POSITIVE recovers the skill gauge by one hundredth of the value. For
          // example, 50 recovers 0.5.
          u.RecoverSkillGauge(Mathd.Abs(m_fFactorValue * 0.01f));
        }
      }
    }

    // 蜘蛛の糸でデバッグしてて出てきたバグの対処。
    if (Mathd.Abs(m_fFactorValue) > 0 && m_cTarget.IsUnit())
    {
      // The end log fires for any nonzero value, timed or instant, and records m_fFactorValue
      // after any instant-damage scaling.
      CUnitBase u = m_cTarget as CUnitBase;
      CCLConnect.BattleLog.AddEvent(new EBBuffEnd((byte)(u.m_iRenderUnitNo),
                                                  (byte)m_eContidionIcon,
                                                  (short)m_fFactorValue));
    }
    // Stationary skills remove the trap that StartEffective installed. This also runs when the
    // value is zero.
    if(m_eSpecialPromise == eSPECIAL_SKILL_EFFECT.STATIONARY_SKILL)
    {
      //コンディション対応.罠を破棄.
      m_cTarget.UninstallTrap();
    }
  }

  /// <summary>
  ///  効果を切る
  /// </summary>
  public void SuspendEffective ()
  {
    // ループエフェクトの消去
    DeleteLoopEffect();
  }

  //========================//========================//========================//========================//

  /// <summary>
  /// 固定がもしあれば消す
  /// </summary>
  public void DeleteLoopEffect ()
  {
    // A handle of 0 is treated like -1 and nothing is ended.
    if (m_iEffectiveEffectNo > 0)
    {
      // The actor is resolved again, so it must still match the one that started the visual for
      // EndEffectSetOne to find the handle.
      CBaseActor cActor = EffectTargetActor();
      if (cActor != null)
      {
        cActor.EndEffectSetOne (m_iEffectiveEffectNo);
      }
      // Resetting the handle makes repeated calls, such as from SuspendEffective and then
      // EndEffective, do nothing.
      m_iEffectiveEffectNo = -1;
    }
  }

  /// <summary>
  /// Spawns only the HIT visual at m_vInstallPos, with no target actor and without touching status
  /// or the loop visual.
  /// </summary>
  public void OneShotHitEffect()
  {
    CUnitEffect.Birth(
          CRenderManager.GetSkillEffectSet(m_sEffectSet),
          eEFFECTSET.HIT,
          m_cAttacker,
          null,
          m_vInstallPos);
  }

  //===================================== Filed =====================================//
  #region Field


  // ステータスを、常にゼロ引き算くんにキャストした奴だ。
  public double                   m_fFactorValue;
  /// <summary>
  /// Seconds. Init converts it to ticks for m_iTimeOut, and zero selects the instant path in
  /// EndEffective.
  /// </summary>
  public double                   m_fDuration;
  /// <summary>
  /// Target-kind bits. EndEffective tests MANA to add party cost.
  /// </summary>
  public eTARGET_B                m_bfTargetKind;
  public eTARGET_NUMBER           m_eTargetNumber;
  /// <summary>
  /// Status bits tested against the static masks to choose damage, recovery, clears, seals and
  /// gauge recovery.
  /// </summary>
  public eUNIT_STATUS_B           m_bfChangeStatus;

  /// <summary>
  /// Effect set name, looked up through CRenderManager. The index-based Init replaces "none" with
  /// the skill set's own name.
  /// </summary>
  public string                   m_sEffectSet;

  public eELEMENT               m_eElement;

  /// <summary>
  /// Used for assist-point selection and written as a byte in both log events.
  /// </summary>
  public eCONDITION_ICON m_eContidionIcon;
  public eSPECIAL_SKILL_EFFECT m_eSpecialPromise;

  /// <summary>
  /// Absolute tick, CFixTime.AbsTime plus the converted duration and any bullet or cast extension.
  /// </summary>
  public int                      m_iTimeOut;
  public int                      m_iUpdateCount; //< 1秒単位の処理用カウンタ

  public CBaseCaster              m_cAttacker;
  public CBody                    m_cTarget;


  /// <summary>
  /// Handle of the running EFFECTIVE loop visual, or -1 when none is active.
  /// </summary>
  public int                      m_iEffectiveEffectNo;

  public bool                     m_bAvoided;
  public double                   m_fReallyValue; //ログ用に実際の値を保存しておく。fFacorValueは計算で書き換えられる。

  public Vector3d m_vInstallPos;//コンディション罠の位置保存.
  public Quaternion m_qInstallRot;//コンディション罠の回転保存.
  public int        m_iInstallID;//コンディション罠のアタリ判定識別.

  #endregion
}

} // namespace Ord.Client.Battle
