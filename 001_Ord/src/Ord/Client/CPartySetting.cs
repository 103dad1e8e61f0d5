/*
 * Holds serialisable per-party battle settings, including team, boss flag, deck, mana, behaviour
 * switches, spawn and goal. It also resolves each unit's stats from its deck slot. The fifteen
 * CUnitSetting slots are indexed by a unit's m_iDeckIndex. Each getter returns the master data
 * value, master plus the slot's offset, or the slot's absolute value, depending on the slot's two
 * flags. AllCopy transfers a subset or all of these fields into an existing setting. Clone makes a
 * new one whose unit slots are independent copies.
 */
using System;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Battle;
using Ord.Client.Menu;
using UnityEngine;

namespace Ord.Client
{
    [Serializable]
	public class CPartySetting
	{
        // Members
		public Int32 m_iPartyID;
		public eTEAMID m_eTeam;
		public Boolean m_bIsBoss;
		/// <summary>
		/// Default boss name used when the setting is created.
		/// </summary>
		public String m_sBossName = "BOSS";

		public Boolean m_bUseMasterDataDeck;
		public Int32 m_iRefMasterDataDeck = 2;
		public eUNIT_NAME[] m_peUnitID;
		public CUnitSetting[] m_pcUnitSet;
		public Int32 m_iInDeckNum = 4;
		public Boolean m_bDeckFix = true;

		public Single m_fInitialMana = 2;
		public Single m_fManaMax = 30;
		public Single m_fManaFactor = 1;
		public Single m_fManaAdd;
		public Single m_fManaAddSpeed;

		public Boolean m_bAutoSortie = true;
		public Boolean m_bZeroAttack;
		public Boolean m_bZeroDamage;
		public Boolean m_bNoAutoMove;
		public Boolean m_bNoNormalAttack;
		public Boolean m_bNoNPCSkillDelay;
		public Boolean m_bNoNPCSummonDelay;
		public Boolean m_bNoSkillCharge;
		public Boolean m_bBirthPortal;
		public Vector3 m_vBirthPos = Vector3.zero;
		public Single m_fBirthAngle;

		public ePARTYSETTINGGOAL m_eGoal;
		public Int32 m_iGoalParty;
		public UnityEngine.Object m_cGoalGimmick;
		public Vector3 m_vGoalPosition = Vector3.zero;
		public Single m_fGoalRadius = 2.5f;

		public Single m_fPartyTargetRange;
		public Boolean m_bPartySeparationDist = true;
		public Boolean m_bManaCrystalAdd = true;
		public Boolean m_bPartyPriority = true;
		public Boolean m_bPartyMoveCenter = true;
		public Vector3 m_vPartyMoveCenter = Vector3.zero;

		public Boolean m_bPositionOverride = true;
		public Boolean m_bControlOverride = true;
		public Boolean m_bGoalOverride = true;
		public Boolean m_bDeckOverride = true;
		public Boolean m_bManaOverride = true;
		public Boolean m_bCloned;
		public Boolean m_bNoBoids;

        // Operations
		public CPartySetting()
		{
			// Both deck arrays always hold fifteen slots; AllCopy copies exactly fifteen and the
			// getters index them by m_iDeckIndex.
			m_peUnitID = new eUNIT_NAME[15];
			m_pcUnitSet = new CUnitSetting[15];
			for (Int32 i1 = 0; i1 < 15; ++i1)
			{
				// Empty slots start as eUNIT_NAME.NO with a default unit setting (default values,
				// relative mode).
				m_peUnitID[i1] = eUNIT_NAME.NO;
				m_pcUnitSet[i1] = new CUnitSetting();
			}
		}
		/// <summary>
		/// With bAll false, this copies only the party id, behaviour switches, goal and birth
		/// placement. With bAll true, it also copies team, boss, deck, mana, move centre and
		/// override flags. The destination's arrays must already have fifteen entries.
		/// </summary>
		public void AllCopy(ref CPartySetting cDst, Boolean bAll) {
			cDst.m_iPartyID									= m_iPartyID;
			cDst.m_bZeroAttack								= m_bZeroAttack;
			cDst.m_bZeroDamage								= m_bZeroDamage;
			cDst.m_bAutoSortie								= m_bAutoSortie;
			cDst.m_bNoAutoMove								= m_bNoAutoMove;
			cDst.m_bNoNormalAttack							= m_bNoNormalAttack;
			cDst.m_bNoNPCSkillDelay							= m_bNoNPCSkillDelay;
			cDst.m_bNoNPCSummonDelay						= m_bNoNPCSummonDelay;

			cDst.m_eGoal									= m_eGoal;
			cDst.m_iGoalParty								= m_iGoalParty;
			cDst.m_cGoalGimmick								= m_cGoalGimmick;
			cDst.m_vGoalPosition							= m_vGoalPosition;
			cDst.m_fGoalRadius								= m_fGoalRadius;

			cDst.m_fPartyTargetRange						= m_fPartyTargetRange;
			cDst.m_bPartySeparationDist						= m_bPartySeparationDist;
			cDst.m_bPartyPriority							= m_bPartyPriority;

			cDst.m_bBirthPortal								= m_bBirthPortal;
			cDst.m_vBirthPos								= m_vBirthPos;
			cDst.m_fBirthAngle								= m_fBirthAngle;
			if (bAll)
			{
				cDst.m_eTeam		= m_eTeam;
				cDst.m_bIsBoss		= m_bIsBoss;
				cDst.m_sBossName	= m_sBossName;

				cDst.m_bUseMasterDataDeck    = m_bUseMasterDataDeck;
				cDst.m_iRefMasterDataDeck    = m_iRefMasterDataDeck;
				for (Int32 i1 = 0; i1 < 15; ++i1)
				{
					cDst.m_peUnitID[i1]                          = m_peUnitID[i1];
					// Slots are copied by reference, so source and destination share the same
					// CUnitSetting objects afterwards, unlike Clone.
					cDst.m_pcUnitSet[i1]                         = m_pcUnitSet[i1];
				}
				cDst.m_iInDeckNum								= m_iInDeckNum;
				cDst.m_bDeckFix									= m_bDeckFix;

				cDst.m_fInitialMana								= m_fInitialMana;
				cDst.m_fManaMax									= m_fManaMax;
				cDst.m_fManaFactor								= m_fManaFactor;
				cDst.m_fManaAdd									= m_fManaAdd;
				cDst.m_fManaAddSpeed							= m_fManaAddSpeed;
				cDst.m_bManaCrystalAdd							= m_bManaCrystalAdd;

				cDst.m_bPartyMoveCenter							= m_bPartyMoveCenter;
				cDst.m_vPartyMoveCenter							= m_vPartyMoveCenter;

				cDst.m_bPositionOverride						= m_bPositionOverride;
				cDst.m_bControlOverride							= m_bControlOverride;
				cDst.m_bGoalOverride							= m_bGoalOverride;
				cDst.m_bDeckOverride							= m_bDeckOverride;
				cDst.m_bManaOverride							= m_bManaOverride;

				cDst.m_bNoBoids									= m_bNoBoids;
				// The destination is marked as cloned whatever the source flag was; a partial copy
				// leaves the flag as it was.
				cDst.m_bCloned									= true;
			}
		}
		public CPartySetting Clone()
		{
			// MemberwiseClone is shallow, so the clone shares m_peUnitID and m_cGoalGimmick with
			// the original; only m_pcUnitSet is rebuilt below.
			CPartySetting cRes		= (CPartySetting)MemberwiseClone();
			cRes.m_pcUnitSet		= new CUnitSetting[m_pcUnitSet.Length];
			// Each slot is copied through the CUnitSetting copy constructor, so later edits to the
			// clone's unit settings do not affect the original.
			for (Int32 i = 0; i < m_pcUnitSet.Length; i++) cRes.m_pcUnitSet[i] = new CUnitSetting(m_pcUnitSet[i]);
			return cRes;
		}
		/// <summary>
		/// m_iDeckIndex must be between 0 and 14. Example with master Hp 100 and m_fHP 20: default
		/// gives 100, relative gives 120, and absolute gives 20.
		/// </summary>
		public float GetUnitHP(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			if (cSet.m_bUseDafault)				return cUnit.m_cUnitMasterData.Hp;
			if (cSet.m_bParamRelative)			return cUnit.m_cUnitMasterData.Hp						+ cSet.m_fHP;
			return cSet.m_fHP;
		}
		public float GetUnitAttack(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			if (cSet.m_bUseDafault)				return cUnit.m_cUnitMasterData.Attack;
			if (cSet.m_bParamRelative)			return cUnit.m_cUnitMasterData.Attack					+ cSet.m_fAttack;
			return cSet.m_fAttack;
		}
		public float GetUnitSpeedOfs(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			if (cSet.m_bUseDafault)				return cUnit.m_cUnitMasterData.Speed;
			if (cSet.m_bParamRelative)			return cUnit.m_cUnitMasterData.Speed					+ cSet.m_fSpeedOfs;
			return cSet.m_fSpeedOfs;
		}
		public float GetUnitNormalDefence(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			// There is no master defence value, so default mode gives 0 and relative mode gives
			// just the offset.
			if (cSet.m_bUseDafault)				return 0;
			if (cSet.m_bParamRelative)			return 0												+ cSet.m_fNormalDefence;
			return cSet.m_fNormalDefence;
		}
		public float GetUnitOccupationPower(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			// Occupation power falls back to the master Hold value.
			if (cSet.m_bUseDafault)				return cUnit.m_cUnitMasterData.Hold;
			if (cSet.m_bParamRelative)			return cUnit.m_cUnitMasterData.Hold						+ cSet.m_fOccupationPower;
			return cSet.m_fOccupationPower;
		}
		public float GetUnitLightIntensity(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			// Light intensity falls back to the master Visual_field value.
			if (cSet.m_bUseDafault)				return cUnit.m_cUnitMasterData.Visual_field;
			if (cSet.m_bParamRelative)			return cUnit.m_cUnitMasterData.Visual_field				+ cSet.m_fLightIntensity;
			return cSet.m_fLightIntensity;
		}
		public Int32 GetUnitCost(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			// Cost uses the same three-way rule with integer arithmetic.
			if (cSet.m_bUseDafault)				return cUnit.m_cUnitMasterData.Cost;
			if (cSet.m_bParamRelative)			return cUnit.m_cUnitMasterData.Cost						+ cSet.m_iCost;
			return cSet.m_iCost;
		}
		public float GetUnitSkillChargeTime(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			// Uses the charge coefficient of the unit's current skill master data rather than unit
			// master data.
			if (cSet.m_bUseDafault)				return cUnit.CurSkillMD.Charge_coefficient;
			if (cSet.m_bParamRelative)			return cUnit.CurSkillMD.Charge_coefficient				+ cSet.m_fChargeTime;
			return cSet.m_fChargeTime;
		}
		/// <summary>
		/// Ignores the default and relative flags; only the slot's own m_bUseSkill counts.
		/// </summary>
		public Boolean GetUnitUseSkill(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return false;
			return cSet.m_bUseSkill;
		}
		public float GetUnitSkillGauge(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			return cSet.m_fSkillGauge;
		}
		/// <summary>
		/// Takes a deck index directly instead of a unit, so it can be set before any unit exists
		/// for the slot.
		/// </summary>
		public void SetDeckUseSkill(Int32 iDeckIndex, Boolean bUse, float fGauge) {
			CUnitSetting cSet = m_pcUnitSet[iDeckIndex];
			if (cSet == null) return;
			cSet.m_bUseSkill = bUse;
			cSet.m_fSkillGauge = fGauge;
		}
		public float GetUnitSkillResist(CUnitBase cUnit) {
			CUnitSetting cSet = m_pcUnitSet[cUnit.m_iDeckIndex];
			if (cSet == null)					return 0;
			// Like defence, this has no master value, so default mode gives 0.
			if (cSet.m_bUseDafault)				return 0;
			if (cSet.m_bParamRelative)			return 0												+ cSet.m_fSkillResist;
			return cSet.m_fSkillResist;
		}
    }
}
