/*
 * Applies a timed status change to chosen units of one party. OnEnter tests the four unit bits in
 * order and calls Change for each one that is set. Change looks up the party and unit, maps the
 * editor parameter to a unit status, and applies the value with the configured duration and effect
 * set. The action finishes in the same frame.
 */
using UnityEngine;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Render;
using Ord.Common.Enum;

using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("OrdWars")]
	[Tooltip ("指定パーティ内のユニットのパラメーターを変更する")]
	public class CActChangeUnitParam : CActBase
	{
		public int		m_iTargetParty;
		public eUNITSELECT	m_eUnitSelect;
		public eUNITPARAM	m_eUnitParam;
		public float	m_fValue;
		public float	m_fTime;
		public string	m_sEffectSet;
		public bool		m_bNoDispBuffIcon;

		public override void Reset ()
		{
			m_iTargetParty	= 0;
			m_eUnitSelect	= eUNITSELECT.UNIT0 | eUNITSELECT.UNIT1 | eUNITSELECT.UNIT2 | eUNITSELECT.UNIT3;
			m_eUnitParam	= eUNITPARAM.HP;
			m_fValue		= 0.0f;
			m_fTime			= 0.0f;
			m_sEffectSet	= "efc_set_0001";
			m_bNoDispBuffIcon = false;
		}

		public override void OnEnter ()
		{
			if ((m_eUnitSelect & eUNITSELECT.UNIT0) != 0) Change (0);
			if ((m_eUnitSelect & eUNITSELECT.UNIT1) != 0) Change (1);
			if ((m_eUnitSelect & eUNITSELECT.UNIT2) != 0) Change (2);
			if ((m_eUnitSelect & eUNITSELECT.UNIT3) != 0) Change (3);
		
			Finish (); 
		}

		private void Change (int iUnitNo)
		{
			// The party is fetched again for every selected unit. A missing party or an empty slot
			// skips only that unit.
			Ord.Client.Battle.CPartyAgent cParty = CPartyAgent.GetParty (m_iTargetParty);
			if (cParty == null) {
				return;
			}
			Ord.Client.Battle.CUnitBase cUnit = cParty.m_pUnits[iUnitNo];
			if (cUnit == null) {
				return;
			}
			
			// Zero means no mapping. Any eUNITPARAM value the switch does not handle leaves it at
			// zero, and no status change is applied.
			Ord.Common.Enum.eUNIT_STATUS_B eStatus = 0;
			switch (m_eUnitParam) {
			case eUNITPARAM.HP:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.HP;
				break;
			case eUNITPARAM.ATTACK_POWER:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.ATTACK_POWER;
				break;
			case eUNITPARAM.SKILL_CHARGE_SPEED:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.SKILL_CHARGE_SPEED;
				break;
			case eUNITPARAM.DEFENCE_POWER:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.DEFENCE_POWER;
				break;
			case eUNITPARAM.MOVE_SPEED:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.MOVE_SPEED;
				break;
			case eUNITPARAM.VIEW_RANGE:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.VIEW_RANGE;
				break;
			case eUNITPARAM.CAPTURE_ABILITY:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.CAPTURE_ABILITY;
				break;
			case eUNITPARAM.SKILL_RESIST:
				eStatus = Ord.Common.Enum.eUNIT_STATUS_B.SKILL_DAMAGE_RESIST;
				break;
			}

			// A value of exactly 0 is skipped. Negative values such as -50 still pass because the
			// absolute value is tested.
			if (eStatus != 0 && 0.0f < Mathf.Abs (m_fValue)) {
				cUnit.AddSkillStick (null, m_fValue, m_fTime, eStatus, m_sEffectSet);
			}

			// The buff icon flag is set even when no status change was applied.
			cUnit.SetDispStatusIcon (m_bNoDispBuffIcon);
		}
	}
}
