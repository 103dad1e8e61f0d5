/*
 * PlayMaker action that rewrites a party's placement and behaviour settings and can add skill
 * gauge or fire unit skills. OnEnter finds the party by m_iTargetParty and copies the configured
 * fields into its m_cQuestSet through CopySetting. It can then add skill gauge to the party's
 * units and request skills from the units masked in m_eUnitSelect. If no party matches the index,
 * nothing changes and the action still finishes.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("OrdWars")]
	[Tooltip("部隊配置設定を変更")]
	public class CActPartySetting : CActBase
	{
		public override void Reset()
		{
			this.m_iTargetParty = 0;
			this.m_bZeroAttack = false;
			this.m_bZeroDamage = false;
			this.m_bAutoSortie = false;
			this.m_bNoAutoMove = false;
			this.m_bNoNormalAttack = false;
			this.m_bNoNPCSkillDelay = false;
			this.m_bNoNPCSummonDelay = false;
			this.m_bDeckUseSkill = false;
			this.m_eDeckUseSkillSelect = Ord.Client.eDECKSELECT.DECK0;
			this.m_fDeckUseSkillGaugeAdd = 0f;
			this.m_bUnitUseSkill = false;
			this.m_eUnitUseSkillSelect = Ord.Client.eUNITSELECT.UNIT0;
			this.m_fUnitUseSkillGaugeAdd = 0f;
			this.m_bRequestSkill = false;
			this.m_eUnitSelect = Ord.Client.eUNITSELECT.UNIT0;
			this.m_eGoal = Ord.Client.ePARTYSETTINGGOAL.NOGOAL;
			this.m_iGoalParty = 0;
			this.m_cGoalGimmick = null;
			this.m_vGoalPosition = Vector3.zero;
			this.m_fGoalRadius = 2.5f;
			this.m_fPartyTargetRange = 0f;
			this.m_bPartySeparationDist = true;
			this.m_bPartyPriority = true;
			this.m_bBirthOverride = false;
			this.m_vBirthPos = Vector3.zero;
			this.m_fBirthAngle = 0f;
		}

		public override void OnEnter()
		{
			Ord.Client.Battle.CPartyAgent party = Ord.Client.Battle.CPartyAgent.GetParty(this.m_iTargetParty);
			if (party)
			{
				this.CopySetting(party.m_cQuestSet);
				// Unlike the masked write in CopySetting, this adds m_fUnitUseSkillGaugeAdd to
				// every non-null unit in slots 0 to 3, whatever m_eUnitUseSkillSelect holds.
				if (this.m_bUnitUseSkill)
				{
					for (int i = 0; i < 4; i++)
					{
						Ord.Client.Battle.CUnitBase cunitBase = party.m_pUnits[i];
						if (cunitBase == null)
						{
							continue;
						}
						cunitBase.RecoverSkillGauge(this.m_fUnitUseSkillGaugeAdd);
					}
				}
				if (this.m_bRequestSkill)
				{
					// Each bit is tested on its own, so several units can be asked in slot order 0
					// to 3, and a mask of NONE requests nothing.
					if ((this.m_eUnitSelect & Ord.Client.eUNITSELECT.UNIT0) != Ord.Client.eUNITSELECT.NONE)
					{
						this.UseSkillInUnit(0);
					}
					if ((this.m_eUnitSelect & Ord.Client.eUNITSELECT.UNIT1) != Ord.Client.eUNITSELECT.NONE)
					{
						this.UseSkillInUnit(1);
					}
					if ((this.m_eUnitSelect & Ord.Client.eUNITSELECT.UNIT2) != Ord.Client.eUNITSELECT.NONE)
					{
						this.UseSkillInUnit(2);
					}
					if ((this.m_eUnitSelect & Ord.Client.eUNITSELECT.UNIT3) != Ord.Client.eUNITSELECT.NONE)
					{
						this.UseSkillInUnit(3);
					}
				}
			}
			base.Finish();
		}

		/// <summary>
		/// Looks the party up again by m_iTargetParty instead of receiving it, and returns without
		/// doing anything when the party or the slot is empty.
		/// </summary>
		private void UseSkillInUnit(int iUnitNo)
		{
			Ord.Client.Battle.CPartyAgent party = Ord.Client.Battle.CPartyAgent.GetParty(this.m_iTargetParty);
			if (party == null)
			{
				return;
			}
			Ord.Client.Battle.CUnitBase cunitBase = party.m_pUnits[iUnitNo];
			if (cunitBase == null)
			{
				return;
			}
			cunitBase.UpdateSkillTargetProvisional();
			cunitBase.RequestSkill();
		}

		/// <summary>
		/// Overwrites the given setting field by field, including m_iPartyID. Birth and skill
		/// entries are written only when their override flags are set, and otherwise keep their
		/// earlier values.
		/// </summary>
		public void CopySetting(Ord.Client.CPartySetting cSet)
		{
			cSet.m_iPartyID = this.m_iTargetParty;
			cSet.m_bZeroAttack = this.m_bZeroAttack;
			cSet.m_bZeroDamage = this.m_bZeroDamage;
			cSet.m_bAutoSortie = this.m_bAutoSortie;
			cSet.m_bNoAutoMove = this.m_bNoAutoMove;
			cSet.m_bNoNormalAttack = this.m_bNoNormalAttack;
			cSet.m_bNoNPCSkillDelay = this.m_bNoNPCSkillDelay;
			cSet.m_bNoNPCSummonDelay = this.m_bNoNPCSummonDelay;
			cSet.m_eGoal = this.m_eGoal;
			cSet.m_iGoalParty = this.m_iGoalParty;
			cSet.m_cGoalGimmick = this.m_cGoalGimmick;
			cSet.m_vGoalPosition = this.m_vGoalPosition;
			cSet.m_fGoalRadius = this.m_fGoalRadius;
			cSet.m_fPartyTargetRange = this.m_fPartyTargetRange;
			cSet.m_bPartySeparationDist = this.m_bPartySeparationDist;
			cSet.m_bPartyPriority = this.m_bPartyPriority;
			// With the override, portal birth is switched off and the given position and angle are
			// stored; without it the birth fields are left as they were.
			if (this.m_bBirthOverride)
			{
				cSet.m_bBirthPortal = false;
				cSet.m_vBirthPos = this.m_vBirthPos;
				cSet.m_fBirthAngle = this.m_fBirthAngle;
			}
			if (this.m_bDeckUseSkill)
			{
				for (int i = 0; i < 15; i++)
				{
					// Bit i of the deck mask enables slot i. For example, a mask of 5 (binary 101)
					// turns on slots 0 and 2 with m_fDeckUseSkillGaugeAdd and writes the other 13
					// slots off with 0.
					bool bDeckSkillOn = (1 << i & (int)this.m_eDeckUseSkillSelect) != 0;
					cSet.SetDeckUseSkill(i, bDeckSkillOn, (!bDeckSkillOn) ? 0f : this.m_fDeckUseSkillGaugeAdd);
				}
			}
			if (this.m_bUnitUseSkill)
			{
				for (int j = 0; j < 4; j++)
				{
					// Applies the same bit test to the four unit slots, written through
					// SetDeckUseSkill. When both flags are set, this loop runs after the deck loop
					// and replaces indices 0 to 3.
					bool bUnitSkillOn = (1 << j & (int)this.m_eUnitUseSkillSelect) != 0;
					cSet.SetDeckUseSkill(j, bUnitSkillOn, (!bUnitSkillOn) ? 0f : this.m_fUnitUseSkillGaugeAdd);
				}
			}
		}

		public int m_iTargetParty;

		public bool m_bZeroAttack;

		public bool m_bZeroDamage;

		public bool m_bAutoSortie;

		public bool m_bNoAutoMove;

		public bool m_bNoNormalAttack;

		public bool m_bNoNPCSummonDelay;

		public bool m_bNoNPCSkillDelay;

		public bool m_bDeckUseSkill;

		public Ord.Client.eDECKSELECT m_eDeckUseSkillSelect;

		public float m_fDeckUseSkillGaugeAdd;

		public bool m_bUnitUseSkill;

		public Ord.Client.eUNITSELECT m_eUnitUseSkillSelect;

		public float m_fUnitUseSkillGaugeAdd;

		public bool m_bRequestSkill;

		public Ord.Client.eUNITSELECT m_eUnitSelect;

		public Ord.Client.ePARTYSETTINGGOAL m_eGoal;

		public int m_iGoalParty;

		public UnityEngine.Object m_cGoalGimmick;

		public Vector3 m_vGoalPosition;

		public float m_fGoalRadius;

		public float m_fPartyTargetRange;

		public bool m_bPartySeparationDist;

		public bool m_bPartyPriority;

		public bool m_bBirthOverride;

		public Vector3 m_vBirthPos;

		public float m_fBirthAngle;
	}
}
