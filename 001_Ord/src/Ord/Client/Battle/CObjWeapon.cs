/*
 * Runs a capturable weapon gimmick as a timed state machine driven from FixedUpdate. When a team
 * captures it in OccupationDamage, the earliest-arriving player party sends it to AIMING, where it
 * waits for a network weapon-change message carrying a target point. Otherwise an AI or ownerless
 * capture sends it straight to PREATTACK. From there m_iNextMoveAT gates each step: PREATTACK
 * plays the attack animation, ATTACKING picks targets, awards battle points and plays the damage
 * effect, and COOLDOWN refreshes the model. COOLDOWN then calls SetInitialGauge, which returns the
 * weapon to WAITING, the only mode in which CanOccupation lets it be captured again.
 */
using System;
using UnityEngine;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Network;
using Ord.Client.Menu;
using Ord.Client.Render;

namespace Ord.Client.Battle
{
	public class CObjWeapon : CObjTower
	{
		// Members
		private eWEAPONMODE m_eMode;
		/// <summary>
		/// Absolute fixed-time tick at which the current timed mode may advance; each Apply step
		/// returns early while CFixTime.AbsTime is below it.
		/// </summary>
		private Int32 m_iNextMoveAT;
		/// <summary>
		/// When set, SkillHitOrigin returns m_vOverrideHit (a point local to m_tTransform) instead
		/// of the base origin; PreCalc clears it and ApplyAiming sets it.
		/// </summary>
		private Boolean m_bOverrideHit;
		private Vector3d m_vOverrideHit;
		/// <summary>
		/// Wait between capture (or receiving an aim) and the attack animation, converted to ticks
		/// with CFixTime.FtoI.
		/// </summary>
		public Double m_fAttackDelayTime = 2;

		// Operations
		public CObjWeapon() { }
		public override void Reset()
		{
			base.Reset();
			// Tags the object as the weapon gimmick with the catapult name after the base reset.
			m_eGimmick = eMAP_GIMMICK.WEAPON;
			m_eObjectName = eOBJECT_NAME.CATAPULT;
		}
		public override void OnEnable()
		{
			// Does nothing outside the boot section, so neither the mode reset nor the base enable
			// runs there.
			if (!CMenuMan.BootSection()) return;
			m_eMode = eWEAPONMODE.INITIAL;
			base.OnEnable();
		}
		public override void OnDisable()
		{
			if (!CMenuMan.BootSection()) return;
			base.OnDisable();
		}
		public override void PreCalc()
		{
			base.PreCalc();
			// The origin is local to the transform: TransformPoint moves it to world space, and
			// the XZ distance to m_vPositiond is cached for the minimap call in OccupationDamage.
			m_vInitialShapeOrigin = SkillHitOrigin();
			m_fInitialRangeDistance = CMath.DistanceXZ(new Vector3d(m_tTransform.TransformPoint(Vector3d.ToF(m_vInitialShapeOrigin))), m_vPositiond);
			m_fInitialAttackRange = CurSkillSet.m_fShapeValue1;
			// Clears any aimed point so the next capture starts from the initial shape origin.
			m_bOverrideHit = false;
			m_vOverrideHit = m_vInitialShapeOrigin;
		}
		public override Boolean IsSkillOwner(){ return true; }
		public override String NarrationIconName()
		{
			return "NarrationGimmick_Weapon";
		}
		public override Vector3d SkillHitOrigin()
		{
			if (m_bOverrideHit) return m_vOverrideHit;
			return base.SkillHitOrigin();
		}
		protected override Boolean InRangeSkillBB(Int32 iFactor)
		{
			m_iBCNum = 0;
			// The radius is clamped to at least 0.1, so a zero or negative skill radius still
			// searches a tiny circle.
			s_iTmpBBNum = CMapMan.FindInnerCircle(SkillWorldPos(), Mathd.Max(0.1, SkillRadius()), CurSkillSet.m_psFactor[iFactor].m_cBitMask, ref s_pcTmpBBAgents, ref s_pfTmpBBDists);
			if (s_iTmpBBNum <= 0) return false;
			eTEAMID eEnemy = CDef.OPPOSITETEAM[m_iTeam];
			// Only agents of the opposite team are copied into the m_pcBCAgents and m_pfBCDists
			// lists, so a hit that finds only allies returns false.
			for (Int32 b = 0; b < s_iTmpBBNum; ++b) if (s_pcTmpBBAgents[b].m_eTeam == eEnemy)
			{
				m_pcBCAgents[m_iBCNum] = s_pcTmpBBAgents[b];
				m_pfBCDists [m_iBCNum] = s_pfTmpBBDists[b];
				++m_iBCNum;
			}
			if (m_iBCNum <= 0) return false;
			return true;
		}
		protected override Int32 FindSkillTargetParties(Int32 iFact, eTARGET_B bfTarget)
		{
			m_iSKNum = 0;
			// The boolean result is ignored here; the call only refills the BC lists, and the
			// returned count is what InRangeSkillBodys leaves in m_iSKNum.
			InRangeSkillBB(iFact);
			InRangeSkillBodys(iFact, false);
			return m_iSKNum;
		}
		private void ApplyPreAttack()
		{
			if (m_eMode != eWEAPONMODE.PREATTACK || CFixTime.AbsTime < m_iNextMoveAT) return;
			m_eMode = eWEAPONMODE.ATTACKING;
			// Picks a random normal skill before the animation is aimed at its range centre.
			m_cNormalSkills.RandomCurrent();
			Double fup2 = CRenderManager.MapGimmick.PlayAttackAnimation(ControlID(), 0, Vector3d.ToF(GetSkillRangeCenter()));
			// The next step waits for the length of the animation returned by PlayAttackAnimation,
			// converted to ticks.
			m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(fup2);
		}
		private void ApplyAttacking()
		{
			if (m_eMode != eWEAPONMODE.ATTACKING || CFixTime.AbsTime < m_iNextMoveAT) return;
			if (m_cNormalSkills.m_iSettings > 0)
			{
				DecideSkillTarget(false);
				// Only entries whose dictionary key equals the value's "partyID userID" string
				// receive the WEAPON_EFFECT battle point, and only when at least one target was
				// stuck.
				if (StickSkillTarget(false) > 0) foreach(var cit2 in m_dtLastOccupaid) if (cit2.Key == (cit2.Value.m_sPartyID + " " + cit2.Value.m_sUserID)) cit2.Value.AddBP(eBATTLEPOINT_NAME.WEAPON_EFFECT, this, 0);
			}
			CRenderManager.MapGimmick.PlayAttackDamageEffect(ControlID(), 0);
			m_eMode = eWEAPONMODE.COOLDOWN;
			// The cooldown length reuses m_fOccupationReviveTime.
			m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fOccupationReviveTime);
		}
		private void ApplyCoolDown()
		{
			if (m_eMode != eWEAPONMODE.COOLDOWN || CFixTime.AbsTime < m_iNextMoveAT) return;
			CRenderManager.MapGimmick.PlayRefleshAction(ControlID());
			// SetInitialGauge also switches the mode to WAITING, which ends the cycle and allows
			// capture again.
			SetInitialGauge();
			ChangeColor(0.0, true);
		}
		private void ApplyAiming()
		{
			if (m_eMode != eWEAPONMODE.AIMING) return;
			// A null result means nothing was received for the current tick, so aiming simply
			// waits for a later FixedUpdate.
			COneAT cAT2 = CCLConnect.Listener.GetRecv(CFixTime.AbsTime);
			if (cAT2 == null) return;
			// Matches the message to this weapon by comparing gimmick_id against ControlID
			// truncated to a byte; only the first match is used because of the break.
			if (cAT2.m_pWeaponChange != null) for (Int32 i = 0; i < cAT2.m_pWeaponChange.Length; ++i) if (cAT2.m_pWeaponChange[i].gimmick_id == (Byte)ControlID())
			{
				ConsoleInput.AddText(string.Format("_recv weapon. {0} {1:0.00} {2:0.00}", cAT2.m_pWeaponChange[i].gimmick_id, cAT2.m_pWeaponChange[i].x, cAT2.m_pWeaponChange[i].y));
				// The packet's x and y are a world XZ point (y goes into z); it is converted to
				// local space because SkillHitOrigin origins are local to the transform.
				Vector3 cLocalPos2 = m_tTransform.InverseTransformPoint(new Vector3(cAT2.m_pWeaponChange[i].x, 0, cAT2.m_pWeaponChange[i].y));
				ConsoleInput.AddText(string.Format("local {0:0.00} {1:0.00} {2:0.00}", cLocalPos2.x, cLocalPos2.y, cLocalPos2.z));
				m_bOverrideHit = true;
				m_vOverrideHit = new Vector3d(cLocalPos2);
				// SetupSkill runs after the override is stored, so skill setup sees the aimed
				// origin.
				SetupSkill();
				m_eMode = eWEAPONMODE.PREATTACK;
				m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fAttackDelayTime);
				break;
			}
		}
		protected override Double GetInitialGauge()
		{
			return 0;
		}
		protected override void SetInitialGauge()
		{
			// The mode is set before the base call, so the weapon is WAITING whenever the gauge is
			// reinitialised.
			m_eMode = eWEAPONMODE.WAITING;
			base.SetInitialGauge();
		}
		protected override Boolean CanOccupation(eTEAMID eTeam)
		{
			if (m_eMode != eWEAPONMODE.WAITING) return false;
			return base.CanOccupation(eTeam);
		}
		protected override void AddCapturePoint_PerSec(CPartyAgent cParty, Double fOccupationOneParty)
		{
			if (cParty == null) return;
			// The absolute value is used, so a negative occupation amount still adds positive
			// capture points.
			cParty.AddBP(eBATTLEPOINT_NAME.CAPTURE_POINT_PER_SEC, this, Mathd.Abs(fOccupationOneParty));
		}
		protected override void OccupationDamage(eTEAMID eNewTeam)
		{
			m_eTeam = eNewTeam;
			m_fContinueOccupationTime = 0;
			// Losing all ownership returns to WAITING and exits early, so base.OccupationDamage is
			// not called on this path.
			if (eNewTeam == eTEAMID.NULL_TEAM) { m_eMode = eWEAPONMODE.WAITING; return; }
			else
			{
				Int32 iTeam = (Int32)eNewTeam;
				CPartyAgent cOwner = null;
				// 9000 is a ceiling: a party whose m_iOccupationStartTime is 9000 or more can
				// never be chosen as owner.
				Int32 iMinTime = 9000;
				CPartyAgent cAIOwner = null;
				Int32 iMinTimeAI = 9000;
				for (Int32 i1 = 0; i1 < m_plsOccupation[iTeam].Count; ++i1)
				{
					CPartyAgent cTmp = CPartyAgent.GetParty(m_plsOccupation[iTeam][i1].m_iPartyID);
					if (cTmp != null)
					{
						// Every party of the capturing team listed in m_plsOccupation gets the
						// capture battle point, whether or not it becomes the owner.
						cTmp.AddBP(CapturedBattlePointName(), this, 0);
						if (cTmp.IsPlayer())
						{
							// The strict less-than keeps the first-listed party on ties. For
							// example, player start times of 40, 25 and 25 select the second
							// party.
							if (cTmp.m_iOccupationStartTime < iMinTime)
							{
								cOwner = cTmp;
								iMinTime = cTmp.m_iOccupationStartTime;
							}
						}
						else if (cTmp.m_iOccupationStartTime < iMinTimeAI)
						{
							cAIOwner = cTmp;
							iMinTimeAI = cTmp.m_iOccupationStartTime;
						}
					}
				}
				// AI parties can own the weapon only when no listed player qualifies.
				if (cOwner == null) cOwner = cAIOwner;
				if (cOwner != null && cOwner.IsPlayer()) {
					// Only the local player's client shows the minimap aiming action, but any
					// player owner puts the weapon into AIMING.
					if (cOwner == CPartyAgent.GetLocalPlayer()) CRenderManager.MinimapWeaponGimmickAction((Byte)ControlID(), Vector3d.ToF(m_vInitialShapeOrigin), (Single)m_fInitialRangeDistance);
					m_eMode = eWEAPONMODE.AIMING;
				}
				else
				{
					// With an AI owner, or no owner at all, the weapon fires automatically after
					// m_fAttackDelayTime instead of waiting for an aim.
					m_eMode = eWEAPONMODE.PREATTACK;
					m_iNextMoveAT = CFixTime.AbsTime + CFixTime.FtoI(m_fAttackDelayTime);
				}
			}
			base.OccupationDamage(eNewTeam); // ここで最後に呼んでいるので、それ以前にこのWeapon固有の記述をする場合は外で行うこと
		}
		protected override eBATTLEPOINT_NAME CapturedBattlePointName()
		{
			return eBATTLEPOINT_NAME.CAPTURE_SUCCESS;
		}
		public override void Update()
		{
			base.Update();
		}
		public override void FixedUpdate()
		{
			// Skips both the base update and all weapon steps while the object is held.
			if (IsStayFixedUpdate()) return;
			base.FixedUpdate();
			// The steps are checked in this order each tick, so a switch from AIMING to PREATTACK
			// made by ApplyAiming is first acted on in the next tick.
			ApplyPreAttack();
			ApplyAttacking();
			ApplyCoolDown();
			ApplyAiming();
		}

		/// <summary>
		/// Left empty so the base occupation text is not shown for this gimmick.
		/// </summary>
		protected override void DispOccupationText()
		{
		}

		// Members
		public enum eWEAPONMODE { INITIAL, WAITING, PREATTACK, ATTACKING, COOLDOWN, AIMING }
    }
}
