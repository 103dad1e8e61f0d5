/*
 * Drives a map creature that fights for whichever team defeats it. It cycles through timed modes:
 * it appears, revives, searches for nearby agents, attacks, is defeated, swings over to the
 * winning side (reversal), then follows a new owner and casts passive skills (possession) before
 * resetting. FixedUpdate advances the whole cycle once per tick through the Apply* steps in a
 * fixed order, with m_eMode and the absolute deadline m_iNextMoveAT as the shared state. HP is
 * kept as one pool per team, each drained by the opposing team's damage. Every enabled instance
 * registers itself in a static array, and that slot index sets its render control ID and its
 * ignore bit.
 */
using System;
using System.Collections;
using UnityEngine;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Menu;
using Ord.Client.Render;

namespace Ord.Client.Battle
{
    public class CCreature : CBody
    {
        /// <summary>
        /// Registry of enabled creatures, filled in OnEnable at slot s_iCreatureNum. With three
        /// slots, at most three creatures can be enabled at once.
        /// </summary>
        public static CCreature[] s_pcCreatureAll = new CCreature[3];
        public static int s_iCreatureNum = 0;
        /// <summary>
        /// Scratch buffers for InRangeSkillBB. They hold every hit from the circle search before it
        /// is filtered down to the target team into m_pcBCAgents.
        /// </summary>
        private CBaseActor[] m_pcTmpBBAgents = new CBaseActor[33];
        private double[] m_pfTmpBBDists = new double[33];

        private eCREATUREMODE m_eMode;
        /// <summary>
        /// Slot in s_pcCreatureAll. ControlID and the ignore bit 30 + index are also built from it.
        /// </summary>
        private int m_iIndex;                               // 配列インデックス：登録に使用
        private Transform m_tDefault;
        private CPrimMarker m_cMarker;
        public CSkillSelects m_cAttackSkills;
        private int m_iTmpBBNum;
        private eTEAMID m_eLastDefeatedTeam;
        public eOBJECT_NAME m_eObjectName = eOBJECT_NAME.CREATURE_LARGE_ATK;
        public eMAP_GIMMICK m_eGimmick = eMAP_GIMMICK.CREATURE;
        public eTEAMID m_eDefaultTeam = eTEAMID.NEUTRAL;
        /// <summary>
        /// HP pools indexed by (int)eTEAMID. East damage drains the WEST_TEAM entry and west damage
        /// drains the EAST_TEAM entry, so whichever pool hits zero first shows which side won.
        /// </summary>
        public double[] m_pfHP = new double[6];
        public double m_fNormalDefence;
        public double m_fSkillDefence;
        /// <summary>
        /// Summed strength of summoned, living crew per team, rebuilt on every search tick. While
        /// the creature is neutral, it decides which side it attacks.
        /// </summary>
        private double[] m_pfAttackSum = new double[6];
        /// <summary>
        /// Absolute CFixTime deadline for leaving the current timed mode. Its meaning depends on
        /// m_eMode.
        /// </summary>
        private int m_iNextMoveAT;
        public double m_fAppearTime = 2.0;              // 配置後の待機時間:秒
        public double m_fPossessionTime = 20.0;       // 憑依持続時間
        public double m_fReviveTime = 5.0;            // リバイブ持続時間
        public double m_fAllReviveTime;          // 倒された後の復活までの時間
        public double m_fPassiveInterval = 5.0;         // 背乗りしてるときのパッシブ間隔
        private int m_iNextPassiveAT;
        private int m_iCheerDanceEndAT;
        public double m_fReversalTime = 2.0;        // 倒された直後の効果をあげている時間
        private int m_iReversalStartAT;
        private Vector3d m_vReversalStart;
        private Quaternion m_qReversalStart;
        public double m_fSearchRange = 10.0;   // 9歩分
        public double m_fAttackInterval = 5.0;          // 攻撃不成立間隔:秒
        /// <summary>
        /// Seconds-like counter that advances only on search ticks that find agents. It is compared
        /// against m_fAttackInterval.
        /// </summary>
        private double m_fAttackCount;

        /// <summary>
        /// One label per eCREATUREMODE value, in the same order as the enum.
        /// </summary>
        private static string[] psMODE = new string[] {
            "初期化中",
            "索敵中",
            "攻撃中",
            "被撃破中",
            "復活中",
            "反転中",
            "憑依中"
        };

        /// <summary>
        /// Pushes each registered creature's first child to the gimmick renderer as its visual
        /// template, then places it at its current transform using the default team.
        /// </summary>
        public static void InitRenderData()
        {
            for (int i = 0; i < s_iCreatureNum; i++)
            {
                CCreature cCreature = s_pcCreatureAll[i];
                Transform tTemplate = cCreature.m_tTransform.GetChild(0);
                if (tTemplate != null)
                {
                    CRenderManager.MapGimmick.SetGimmickData(cCreature.ControlID(), cCreature.m_eGimmick, tTemplate.gameObject, cCreature.m_eDefaultTeam);
                    CRenderManager.MapGimmick.UpdateGimmick(cCreature.ControlID(), cCreature.m_tTransform.position, cCreature.m_tTransform.rotation.eulerAngles.y, cCreature.m_eDefaultTeam, cCreature.m_eDefaultTeam, false, true);
                }
            }
        }

        public int Index
        {
            get { return m_iIndex; }
        }
        /// <summary>
        /// Builds a fresh attack-skill selector and clears the team and attack counter. OnEnable
        /// and FirstStep then rebuild the mode state.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            m_cAttackSkills = new CSkillSelects(this, 2);
            m_eDefaultTeam = eTEAMID.NEUTRAL;
            m_fAttackCount = 0;
        }
        public override void OnEnable()
        {
            // Registration happens only during the boot section. This keeps s_iCreatureNum in step
            // with OnDisable, which checks the same condition.
            if (!CMenuMan.BootSection()) return;
            m_iIndex = s_iCreatureNum;
            m_eMode = eCREATUREMODE.INITIAL;
            m_eTeam = m_eDefaultTeam;
            s_pcCreatureAll[m_iIndex] = this;
            s_iCreatureNum++;
            base.OnEnable();
            // Casts a ray straight down from one unit above the highest collision height to snap
            // the creature onto the ground below its position. If nothing is hit, the position
            // stays as it was.
            Vector3d vPos = m_vWorldGroundPos;
            vPos.y = CMenuMan.Instance.CollisionMaxY + 1.0;
            Ray ray = new Ray(Vector3d.ToF(vPos), Vector3.down);
            RaycastHit oHit = new RaycastHit();
            if (Physics.Raycast(ray, out oHit))
            {
                m_vWorldGroundPos = new Vector3d(oHit.point);
                m_tTransform.position = Vector3d.ToF(m_vWorldGroundPos);
            }
            m_tDefault = m_tTransform;
        }	// OnEnable

        public override void OnDisable()
        {
            // Clears this slot and lowers the count. Later registrations reuse s_iCreatureNum as
            // their slot.
            if (!CMenuMan.BootSection()) return;
            s_pcCreatureAll[m_iIndex] = null;
            s_iCreatureNum--;
            base.OnDisable();
        }	// OnDisable

        public override void PreCalc()
        {
            // The attack selector is pre-set before the base step, so both skill selectors are
            // prepared before base.PreCalc runs.
            m_cAttackSkills.PreSettingAll(this, GetFlatParent());
            base.PreCalc();
        }	// PreCalc

        public override void FirstStep()
        {
            base.FirstStep();
            m_cAttackSkills.MakeBitMaskAll(this);
            m_cNormalSkills.MakeBitMaskAll(this);
            // Zero HP on all three pools keeps the creature out of combat until ReviveEnd fills
            // them. INITIAL mode itself also blocks IsValidTarget.
            m_pfHP[(int)eTEAMID.EAST_TEAM] = m_pfHP[(int)eTEAMID.NEUTRAL] = m_pfHP[(int)eTEAMID.WEST_TEAM] = 0.0;
            // The first wake-up comes m_fAppearTime seconds after this step. At that point
            // ApplySleep calls ReviveStart.
            m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fAppearTime);
            m_eMode = eCREATUREMODE.INITIAL;
            m_eTeam = m_eDefaultTeam;
            CRenderManager.MapGimmick.SetGimmickData(ControlID(), m_eGimmick, m_tTransform.GetChild(0).gameObject, m_eDefaultTeam);
        }	// FirstStep

        public override void ReturnFirstPos()
        {
            base.ReturnFirstPos();
            // Also restores the initial rotation, which the follow and facing logic change.
            m_tTransform.rotation = m_qInitial;
        }
        /// <summary>
        /// Called from ApplyDamage when either HP pool drops to zero or below.
        /// </summary>
        public void Swoon()
        {
            // If the West pool is empty, East dealt the finishing damage. When both pools are
            // empty, this check wins and East is recorded.
            if (m_pfHP[(int)eTEAMID.WEST_TEAM] <= 0.0)
            {
                m_eLastDefeatedTeam = eTEAMID.EAST_TEAM;
            }
            else
            {
                m_eLastDefeatedTeam = eTEAMID.WEST_TEAM;
            }
            CBaseActor cTarget = null;
            // A creature that already has an owner finds no new target, so it falls through to
            // EndFollow.
            if (GetOwner() == null)
            {
                // Picks the first agent with no follower in search range. Any player agent is
                // preferred over non-player agents. For example, if the hits are [NPC, player],
                // the player is chosen even though it comes second.
                m_iBCNum = CMapMan.FindInnerCircle(m_vPositiond, m_fSearchRange, m_cIgnoreMine, ref m_pcBCAgents, ref m_pfBCDists);
                CBaseActor cPC = null;
                CBaseActor cOther = null;
                if (m_iBCNum > 0)
                {
                    for (int n = 0; n < m_iBCNum; n++)
                    {
                        if (m_pcBCAgents[n].GetFollower() != null) continue;
                        if ((cPC == null) && m_pcBCAgents[n].IsPlayer()) cPC = m_pcBCAgents[n];
                        if ((cOther == null) && !m_pcBCAgents[n].IsPlayer()) cOther = m_pcBCAgents[n];
                    }
                    if (cPC != null)
                    {
                        cTarget = cPC;
                    }
                    else
                    {
                        cTarget = cOther;
                    }
                }
            }
            if (cTarget != null)
            {
                // Attaches to the chosen agent. A party agent is credited with battle points, and
                // then the creature starts swinging over to the winning side.
                StartFollow(cTarget);
                CPartyAgent cParty = cTarget as CPartyAgent;
                if (cParty != null)
                {
                    cParty.AddBP(eBATTLEPOINT_NAME.MONSTER_ATTACK_ENEMY, this);
                }
                ReversalStart();
            }
            else
            {
                EndFollow();
            }
        }
        /// <summary>
        /// Ends following and sits defeated for m_fAllReviveTime. That duration was set by the last
        /// ReviveStart from the refresh animation length.
        /// </summary>
        public override void EndFollow()
        {
            base.EndFollow();
            m_eMode = eCREATUREMODE.DEFEATED;
            m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fAllReviveTime);
            m_eTeam = m_eDefaultTeam;
            CRenderManager.MapGimmick.PlayCompleteOccupationAction(ControlID());
        }
        /// <summary>
        /// Resets the pose, plays the refresh animation, and uses that animation's length both as
        /// this REVIVE wait and, later, as the DEFEATED wait in EndFollow.
        /// </summary>
        public void ReviveStart()
        {
            ReturnFirstPos();
            m_fAllReviveTime = CRenderManager.MapGimmick.PlayRefleshAction(ControlID());
            m_fAttackCount = 0.0;
            m_eMode = eCREATUREMODE.REVIVE;
            m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fAllReviveTime);
            m_eTeam = m_eDefaultTeam;
        }
        public void ReviveEnd()
        {
            // All three pools refill to max HP. The creature then re-enters combat in SEARCH.
            m_pfHP[(int)eTEAMID.WEST_TEAM] = m_pfHP[(int)eTEAMID.NEUTRAL] = m_pfHP[(int)eTEAMID.EAST_TEAM] = GetMaxHP();
            m_fAttackCount = 0.0;
            m_eMode = eCREATUREMODE.SEARCH;
        }
        /// <summary>
        /// The creature joins the team that defeated it and records its starting pose. UpdateFollow
        /// blends from that pose toward the owner over m_fReversalTime.
        /// </summary>
        public void ReversalStart()
        {
            m_eTeam = m_eLastDefeatedTeam;
            m_fAttackCount = 0.0;
            m_eMode = eCREATUREMODE.REVERSAL;
            m_iReversalStartAT = CFixTime.AbsTime;
            m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fReversalTime);
            m_vReversalStart = new Vector3d(m_tTransform.position);
            m_qReversalStart = m_tTransform.rotation;
        }
        public void ReversalEnd()
        {
            // Only the two team pools are zeroed here; the NEUTRAL entry is left as is.
            m_pfHP[(int)eTEAMID.EAST_TEAM] = m_pfHP[(int)eTEAMID.WEST_TEAM] = 0.0;
            m_fAttackCount = 0.0;
            m_eMode = eCREATUREMODE.POSSESSION;
            m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fPossessionTime);
            // Setting the next passive time to now makes the first passive skill fire in the same
            // tick, because ApplyPassive runs after ApplyReversal in FixedUpdate.
            m_iNextPassiveAT = CFixTime.AbsTime;
            m_iCheerDanceEndAT = 0;
        }

        protected override void SetTakeDamageInfo()
        {
            m_cDamageInfo = new CTakeDamageCreature(this);
        }
        public override bool IsGimmick()
        {
            return true;            // どんなギミックか確認するのにgimmickであることが重要
        }
        public override bool IsGimmick(eMAP_GIMMICK eGimmick)
        {
            if (eGimmick == eMAP_GIMMICK.CREATURE) return true;
            return false;
        }
        public override bool IsSkillOwner()
        {
            return true;
        }
        /// <summary>
        /// Returns false while owned and in INITIAL, DEFEATED, REVIVE and REVERSAL. It returns true
        /// in SEARCH, ATTACKING, and POSSESSION when unowned. Damage, the gauge, and ApplySleep all
        /// depend on this.
        /// </summary>
        public override bool IsValidTarget()
        {           // ダメージが加算される条件（クリーチャーの条件）を記述
            if (GetOwner() != null)
            {
                return false;
            }
            switch (m_eMode)
            {
                case eCREATUREMODE.INITIAL:
                case eCREATUREMODE.DEFEATED:
                case eCREATUREMODE.REVIVE:
                case eCREATUREMODE.REVERSAL:
                    return false;
                default:
                    return true;
            }
        }
        public override bool CanFollow()
        {
            return true;
        }
        public override bool IsFighting()
        {
            return IsValidTarget();
        }

        // CActionBase
        public override bool IsSkillFactorConform(CBaseCaster cAttacker, int iFactor)
        {
            // Accepts a factor only if it targets SELF, its target number is OWN_UNIT or
            // TARGET_UNIT, and it directly affects HP. Everything else returns false.
            CSkillFactor cFactor = cAttacker.CurSkillFactor(iFactor);
            eTARGET_B bfTarget = cFactor.m_bfTargetKind;
            eTARGET_NUMBER eNum = cFactor.m_eTargetNum;
            eUNIT_STATUS_B bfChange = cFactor.m_bfChangeStatus;
            double fDuration = cFactor.m_fDuration;

            // クリーチャー自身を対象にできるスキルファクタ
            if ((bfTarget & eTARGET_B.SELF) != 0)
            {
                if ((eNum == eTARGET_NUMBER.OWN_UNIT) ||
                    (eNum == eTARGET_NUMBER.TARGET_UNIT) ||
                    (eNum == eTARGET_NUMBER.OWN_UNIT) ||
                    (eNum == eTARGET_NUMBER.TARGET_UNIT))
                {
                    if (cFactor.IsDirectHP())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        protected virtual bool IsSealedIn()
        {
            // The renderer receives this as its sealed flag: it is true exactly when the creature
            // cannot currently be damaged.
            if (!IsValidTarget()) return true;
            return false;
        }

        public override double GetSkillFactorValue(CBody cTarget, int iFactorIdx)
        {
            // Non-raw values against a unit target have the target's normal defence subtracted,
            // unless the factor has armor penetration, and the result is clamped at zero. For
            // example, 30 against defence 12 gives 18, and 10 against defence 12 gives 0.
            double fVal = base.GetSkillFactorValue(cTarget, iFactorIdx);

            if (!IsSkillValueUseRaw(iFactorIdx))
            {         // baseの計測結果がRawか確認
                if (cTarget is CUnitBase)
                {    // TargetがUnitBaseだったらDefence等を参照
                    CUnitBase cUnitTarget = (CUnitBase)cTarget;
                    eUNIT_STATUS_B bfStatus = CurSkillFactor(iFactorIdx).m_bfChangeStatus;
                    if ((bfStatus & eUNIT_STATUS_B.SKILL_AMOR_PENETRATION) == 0)
                    {   // 直接HP以外は防御値差し引き
                        fVal -= cUnitTarget.GetNormalDefence();      // ここでStatus補正しない
                        if (fVal < 0) fVal = 0;
                    }
                }
            }
            return fVal;
        }
        public override double GetNormalDefence()
        {
            return m_fNormalDefence;
        }

        public override eELEMENT AttackElement(bool bIsSkill)
        {
            return CurSkillSet.m_eAttribute;
        }
        public override int ControlIDOfs()
        {
            // Control IDs are spaced 11 apart per gimmick kind, so the three creature slots add 0
            // to 2 to that offset without reaching the next kind's range.
            return (int)(m_eGimmick) * 11;
        }
        public override int ControlID()
        {
            return m_iIndex + ControlIDOfs();
        }
        public override CSkillSetting CurSkillSet
        {
            // In POSSESSION the normal (passive) skill set is active; in every other mode the
            // attack set is active. CurSkillMarker and CurSkillDisplay follow the same split.
            get
            {
                if (m_eMode == eCREATUREMODE.POSSESSION)
                {
                    return m_cNormalSkills.m_pcSettings[m_cNormalSkills.m_iCurIdx];
                }
                else
                {
                    return m_cAttackSkills.m_pcSettings[m_cAttackSkills.m_iCurIdx];
                }
            }
        }
        public override CPrimMarker CurSkillMarker
        {
            get
            {
                if (m_eMode == eCREATUREMODE.POSSESSION)
                {
                    return m_cNormalSkills.m_cMarker;
                }
                else
                {
                    return m_cAttackSkills.m_cMarker;
                }
            }
        }
        public override bool CurSkillDisplay
        {
            get
            {
                if (m_eMode == eCREATUREMODE.POSSESSION)
                {
                    return m_cNormalSkills.m_bShapeDisplay;
                }
                else
                {
                    return m_cAttackSkills.m_bShapeDisplay;
                }
            }
            set
            {
                if (m_eMode == eCREATUREMODE.POSSESSION)
                {
                    m_cNormalSkills.m_bShapeDisplay = value;
                }
                else
                {
                    m_cAttackSkills.m_bShapeDisplay = value;
                }
            }
        }

        protected override bool InRangeSkillBB(int iFactor)
        {
            // While owned, skills apply only to the owner, at distance zero.
            if (GetOwner() != null)
            {          // owner持ちだった場合はownerのみにかける
                m_iBCNum = 1;
                m_pcBCAgents[0] = GetOwner();
                m_pfBCDists[0] = 0.0;
                return true;
            }
            // 周辺の生き物探す
            m_iBCNum = 0;
            // The radius is clamped to at least 0.1 so that a zero-radius skill still searches.
            m_iTmpBBNum = CMapMan.FindInnerCircle(SkillWorldPos(), Mathd.Max(0.1, SkillRadius()), CurSkillSet.m_psFactor[iFactor].m_cBitMask,
                                                ref m_pcTmpBBAgents, ref m_pfTmpBBDists);
            if (m_iTmpBBNum <= 0) return false;
            eTEAMID eTargetTeam;

            // 誰の味方なのか決め打ち
            if ((m_eMode == eCREATUREMODE.SEARCH) || (m_eMode == eCREATUREMODE.ATTACKING))
            {
                if (m_eTeam == eTEAMID.NEUTRAL)
                {
                    if (m_pfAttackSum[(int)eTEAMID.EAST_TEAM] > m_pfAttackSum[(int)eTEAMID.WEST_TEAM])
                    {
                        eTargetTeam = eTEAMID.EAST_TEAM;
                    }
                    else
                    {
                        eTargetTeam = eTEAMID.WEST_TEAM;
                    }
                }
                else
                {
                    eTargetTeam = CDef.OPPOSITETEAM[m_iTeam];
                }
            }
            else
            {
                eTargetTeam = m_eLastDefeatedTeam;
            }
            for (int i = 0; i < m_iTmpBBNum; i++)
            {
                if (m_pcTmpBBAgents[i].m_eTeam == eTargetTeam)
                {
                    m_pcBCAgents[m_iBCNum] = m_pcTmpBBAgents[i];
                    m_pfBCDists[m_iBCNum] = m_pfTmpBBDists[i];
                    m_iBCNum++;
                }
            }
            if (m_iBCNum <= 0) return false;
            return true;
        }
        protected override int FindSkillTargetParties(int iFact, eTARGET_B bfTarget)
        {       // マーカー内に入ってるキャラを探す
            // Owned creatures target only their owner. Otherwise the count is whatever
            // InRangeSkillBodys leaves in m_iSKNum after InRangeSkillBB has filled the body
            // candidates.
            if (GetOwner() != null)
            {          // owner持ちだった場合はownerのみにかける
                m_iSKNum = 1;
                m_pcSKAgents[0] = GetOwner();
                return m_iSKNum;
            }
            m_iSKNum = 0;
            InRangeSkillBB(iFact);
            InRangeSkillBodys(iFact, false);       // キャラであればHP=0でもかける
            return m_iSKNum;
        }
        private void ApplySearch()
        {
            // Runs only in SEARCH with an enabled current skill. It rebuilds the strength sums and
            // the provisional target from agents in search range, ignoring this creature and its
            // friends.
            if ((m_eMode == eCREATUREMODE.SEARCH) && CurSkillSet.m_bEnable)
            {
                m_pfAttackSum[(int)eTEAMID.EAST_TEAM] = m_pfAttackSum[(int)eTEAMID.WEST_TEAM] = 0;
                m_cSkillTargetActorProvisional = null;
                m_iBCNum = CMapMan.FindInnerCircle(m_vPositiond, m_fSearchRange, m_cIgnoreMineFriends, ref m_pcBCAgents, ref m_pfBCDists);
                if (m_iBCNum > 0)
                {
                    for (int i = 0; i < m_iBCNum; i++)
                    {
                        // Same-team agents are skipped. The first other agent becomes the
                        // provisional target, which UpdateFollow turns toward and the trigger
                        // effect aims at.
                        if (m_pcBCAgents[i].m_eTeam == m_eTeam) continue;
                        if (m_cSkillTargetActorProvisional == null)
                        {
                            m_cSkillTargetActorProvisional = m_pcBCAgents[i];
                        }
                        for (int j = 0; j < m_pcBCAgents[i].CrewNum(); j++)
                        {
                            CUnitBase cUnit = m_pcBCAgents[i].Crew(j) as CUnitBase;
                            if (cUnit != null)
                            {
                                if ((cUnit.IsSummoned()) && (cUnit.IsAlive()))
                                {
                                    m_pfAttackSum[cUnit.m_iTeam] += cUnit.GetStrength();
                                }
                            }
                        }
                    }

                    // クールタイム加算 存在すれば攻撃
                    m_fAttackCount += 0.03333299979567528;
                    if (m_fAttackCount >= m_fAttackInterval)
                    {
                        m_fAttackCount = 0.0;
                        m_eMode = eCREATUREMODE.ATTACKING;
                        // ATTACKING lasts as long as the attack animation. ApplyAttacking releases
                        // the skill once m_iNextMoveAT passes.
                        double fAnimLength = CRenderManager.MapGimmick.PlayAttackAnimation(ControlID(), 0);
                        m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(fAnimLength);
                        m_cAttackSkills.RandomCurrent();
                        // もしRenderingのとき、triggerのエフェクトを再生してよし
                        StartEffectSetOne(CurSkillSet.m_sEffectSet, eEFFECTSET.TRIGGER, Vehicle(), m_cSkillTargetActorProvisional == null ? null : m_cSkillTargetActorProvisional.Vehicle());
                    }
                }
            }
        }
        private void ApplyAttacking()
        {
            // Once the animation deadline passes, a random attack skill is set up and aimed at a
            // target. The mode returns to SEARCH even when there are no attack settings.
            if ((m_eMode == eCREATUREMODE.ATTACKING) && (m_iNextMoveAT <= CFixTime.AbsTime))
            {
                if (m_cAttackSkills.m_iSettings > 0)
                {
                    m_cAttackSkills.RandomCurrent();
                    SetupSkill();
                    DecideSkillTarget();
                    StickSkillTarget();
                }
                m_eMode = eCREATUREMODE.SEARCH;
            }
        }
        /// <summary>
        /// Scratch buffer shared by all creatures and reused on each ApplyDamage call. Only the
        /// WEST and EAST entries are cleared before use.
        /// </summary>
        public static double[] s_pfTmpDamage = new double[6];
        private void ApplyDamage()
        {
            // Damage is ignored outright while the creature cannot be targeted.
            if (!IsValidTarget()) return;

            // 攻撃ダメージ適用＝ターゲット側でのHPの改変
            m_cDamageInfo.ApplyAttackDamage();

            s_pfTmpDamage[(int)eTEAMID.WEST_TEAM] = 0;
            s_pfTmpDamage[(int)eTEAMID.EAST_TEAM] = 0;
            if (m_lsInjured.Count > 0)
            {
                // Validity is checked again after ApplyAttackDamage, before the pending injuries
                // are processed.
                if (IsValidTarget())
                { // 有効なターゲットか
                    bool bIsSkill = false;
                    // Damage is credited to the attacker's team, and entries with no attacker are
                    // skipped. For example, East 40 and West 15 lower West HP by 40 and East HP by
                    // 15, and the label shows 55.
                    foreach (CBodyDamage cDamage in m_lsInjured)
                    {
                        if (cDamage.m_hAttacker != null)
                        {
                            s_pfTmpDamage[cDamage.m_hAttacker.m_iTeam] += cDamage.m_fDamage;
                            if (cDamage.m_bIsSkill)
                            {       // 攻撃されたのはスキルならその表示に変更
                                bIsSkill = true;
                            }
                        }
                    }
                    m_pfHP[(int)eTEAMID.WEST_TEAM] -= s_pfTmpDamage[(int)eTEAMID.EAST_TEAM];
                    m_pfHP[(int)eTEAMID.EAST_TEAM] -= s_pfTmpDamage[(int)eTEAMID.WEST_TEAM];

                    // HPが0を下回ったらDEAD
                    CRenderManager.FieldObject.CreateDamageValueLabel(m_tTransform.position, (int)(s_pfTmpDamage[(int)eTEAMID.WEST_TEAM] + s_pfTmpDamage[(int)eTEAMID.EAST_TEAM]), (bIsSkill) ? eATTACK_CATEGORY.SKILLDAMAGE : eATTACK_CATEGORY.DAMAGE, bIsSkill);  // ダメージ表示
                    if ((m_pfHP[(int)eTEAMID.WEST_TEAM] <= 0.0) || (m_pfHP[(int)eTEAMID.EAST_TEAM] <= 0.0))
                    {
                        Swoon();
                    }
                    // Accumulated damage and the injury list are cleared only on this path, after
                    // the HP change.
                    ClearAccumDamage();
                    m_lsInjured.Clear();
                }
            }
        }
        private void ApplyPassive()
        {
            // Runs only while possessed.
            if (m_eMode != eCREATUREMODE.POSSESSION) return;
            // While the owning party agent is in its attack animation, the creature mirrors it
            // with its own attack animation. A new one starts only after the previous one has
            // finished.
            if ((m_cOwner != null) && (m_iCheerDanceEndAT < CFixTime.AbsTime))
            {
                CPartyAgent cPA = m_cOwner as CPartyAgent;
                if ((cPA != null) && cPA.IsAttackingAnim)
                {
                    m_iCheerDanceEndAT = CFixTime.AbsTime + CFixTime.FtoI(CRenderManager.MapGimmick.PlayAttackAnimation(ControlID(), 0));
                }
            }
            // Casts a random passive skill every m_fPassiveInterval seconds, if any are
            // configured.
            if (m_iNextPassiveAT <= CFixTime.AbsTime)
            {
                m_iNextPassiveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fPassiveInterval);
                if (m_cNormalSkills.m_iSettings > 0)
                {
                    m_cNormalSkills.RandomCurrent();
                    SetupSkill();
                    DecideSkillTarget();
                    StickSkillTarget();
                }
            }
        }

        private void ApplySleep()
        {
            // Handles only the timed modes in which the creature cannot be targeted. Each branch
            // fires after its deadline has strictly passed, one tick later than the <= check in
            // ApplyReversal.
            if (IsValidTarget()) return;
            switch (m_eMode)
            {
                case eCREATUREMODE.INITIAL:
                    {            // 出現時の暗転
                        if (m_iNextMoveAT < CFixTime.AbsTime)
                        {
                            ReviveStart();
                        }
                        break;
                    }
                case eCREATUREMODE.REVIVE:
                    {            // 復活時の暗転
                        if (m_iNextMoveAT < CFixTime.AbsTime)
                        {
                            ReviveEnd();
                        }
                        break;
                    }
                case eCREATUREMODE.DEFEATED:
                    {            // 倒された時の暗転
                        if (m_iNextMoveAT < CFixTime.AbsTime)
                        {
                            // A defeated creature moves back to INITIAL for m_fReviveTime, then
                            // revives through the INITIAL branch. The base ReturnFirstPos used
                            // here leaves the rotation reset to the override that ReviveStart
                            // calls.
                            m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fReviveTime);
                            m_eMode = eCREATUREMODE.INITIAL;
                            base.ReturnFirstPos();
                        }
                        break;
                    }
                case eCREATUREMODE.POSSESSION:
                    {            // 背乗り時間満了
                        // When the possession time runs out, EndFollow drops the owner and puts
                        // the creature into DEFEATED.
                        if (m_iNextMoveAT < CFixTime.AbsTime)
                        {
                            EndFollow();
                        }
                        break;
                    }
            }
        }
        private void ApplyReversal()
        {
            if ((m_eMode == eCREATUREMODE.REVERSAL) && (m_iNextMoveAT <= CFixTime.AbsTime))
            {
                ReversalEnd();
            }
        }

        public override void UpdateFollow()
        {          // フォロー対象に付かせる
            // An unowned creature outside reversal only turns toward the provisional target while
            // searching, by 5% of the remaining angle per call.
            if ((m_eMode != eCREATUREMODE.REVERSAL) && (m_cOwner == null))
            {     // 未発見時点で敵っぽいキャラを向く
                if ((m_eMode == eCREATUREMODE.SEARCH) && (this.m_cSkillTargetActorProvisional != null))
                {
                    m_tTransform.rotation = Quaternion.Lerp(m_tTransform.rotation, Quaternion.LookRotation(m_cSkillTargetActorProvisional.m_tTransform.position - m_tTransform.position), 0.05f);
                }
                return;
            }
            if (m_cOwner == null) return;
            if (m_eMode == eCREATUREMODE.REVERSAL)
            {
                // 逆転時はプレイヤー側
                CPartyAgent cPA = m_cOwner as CPartyAgent;
                if ((cPA != null) && cPA.IsPlayer())
                {
                    // For a player owner, the pose moves from the reversal start to the follow
                    // point in proportion to elapsed reversal time. Halfway through the window,
                    // for example, gives a 0.5 blend. Other owners leave it in place but still
                    // mark it followed.
                    double fRateT = CMath.RemapValClamped(CFixTime.AbsTime, m_iReversalStartAT, m_iNextMoveAT, 0.0, 1.0);
                    m_tTransform.position = Vector3d.ToF(Vector3d.Lerp(m_vReversalStart, new Vector3d(m_cOwner.m_tTransform.TransformPoint(m_vFollowOfs)), fRateT));
                    m_tTransform.rotation = Quaternion.Lerp(m_qReversalStart, m_cOwner.m_tTransform.rotation, (float)fRateT);
                }
                m_bFollowed = true;
                m_vFollowedPos = new Vector3d(m_tTransform.position);
            }
            else
            {
                // While possessed, it eases toward the owner's follow offset by 4% of the distance
                // and 2% of the rotation per call.
                m_tTransform.position = Vector3d.ToF(Vector3d.Lerp(new Vector3d(m_tTransform.position), new Vector3d(m_cOwner.m_tTransform.TransformPoint(m_vFollowOfs)), 0.04f));
                m_tTransform.rotation = Quaternion.Lerp(m_tTransform.rotation, m_cOwner.m_tTransform.rotation, 0.02f);
                m_bFollowed = true;
                m_vFollowedPos = new Vector3d(m_tTransform.position);
            }
        }
        public override Vector3d TargetPos()
        {
            return base.TargetPos();
        }
        public override void Update()
        {
            base.Update();
            // Sends the render position, team, owned flag and sealed flag each frame.
            CRenderManager.MapGimmick.UpdateGimmick(ControlID(), Vector3d.ToF(TargetPos()), m_eTeam, m_eTeam, (m_cOwner != null) ? true : false, IsSealedIn());
            // Each team's HP fraction is halved, so the two gauge segments together span 0 to 1.
            CRenderManager.FieldObject.UpdateGimmickGuage(ControlID(), (float)m_fSearchRange, IsValidTarget(), (float)(m_pfHP[(int)eTEAMID.EAST_TEAM] / GetMaxHP() * 0.5), (float)(m_pfHP[(int)eTEAMID.WEST_TEAM] / GetMaxHP() * 0.5));
        }

        public override void FixedUpdate()
        {
            if (IsStayFixedUpdate()) return;
            base.FixedUpdate();
            // The order matters: an attack can start and land in consecutive ticks, damage can
            // cause a swoon before the timers are checked, and passive runs last so it fires in
            // the same tick that ReversalEnd sets its timer to now.
            ApplySearch();
            ApplyAttacking();
            ApplyDamage();
            ApplyReversal();
            ApplySleep();
            ApplyPassive();
        }
        protected override BitArray MakeIgnoreBits(eIGNOREBIT eIgnore)
        {
            BitArray pcArray = base.MakeIgnoreBits(eIgnore);
            if ((eIgnore & eIGNOREBIT.MINE) != 0)
            {
                // Creature ignore bits start at 30 + slot index, while party agents use their
                // party ID as the bit.
                pcArray.Set(30 + m_iIndex, true);
            }
            if ((eIgnore & eIGNOREBIT.FRIEND) != 0)
            {
                foreach (CPartyAgent cAg in CPartyAgent.s_dtAgentsAll.Values)
                {
                    if (m_eTeam != cAg.m_eTeam) continue;
                    pcArray.Set(cAg.m_iPartyID, true);
                }
                foreach (CCreature cCreature in s_pcCreatureAll)
                {
                    // Other creatures on the same team are added as friends. This creature is
                    // skipped here and is covered only by the MINE flag.
                    if ((cCreature == null) || (m_iIndex == cCreature.Index) || (m_eTeam != cCreature.m_eTeam)) continue;
                    pcArray.Set(30 + cCreature.Index, true);
                }
            }
            if ((eIgnore & eIGNOREBIT.ENEMY) != 0)
            {
                foreach (CPartyAgent cAg in CPartyAgent.s_dtAgentsAll.Values)
                {
                    if (m_eTeam == cAg.m_eTeam) continue;
                    pcArray.Set(cAg.m_iPartyID, true);
                }
                foreach (CCreature cCreature in s_pcCreatureAll)
                {
                    // Creatures on a different team are added as enemies. Neutral creatures count
                    // as enemies of any team creature.
                    if ((cCreature == null) || (m_iIndex == cCreature.Index) || (m_eTeam == cCreature.m_eTeam)) continue;
                    pcArray.Set(30 + cCreature.Index, true);
                }
            }
            return pcArray;
        }
        public enum eCREATUREMODE
        {
            INITIAL,     // 初期化中
            SEARCH,      // 索敵中
            ATTACKING,   // 攻撃中
            DEFEATED,    // 倒された
            REVIVE,      // 復活待ち
            REVERSAL,    // 逆転中
            POSSESSION   // 憑依中
        };

    }
}
