/*
 * Applies one set of changes to every party whose bit is set in the selection mask. The changes
 * are turning off auto-sortie, killing all units and forcing visibility. The action then fires an
 * optional event and finishes.
 */
using UnityEngine;
using HutongGames.PlayMaker;

using Ord.Client.Battle;
using Ord.Client.Render.UI.SharePanel;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory ("OrdWars")]
	[Tooltip ("指定した複数パーティに一律同じ設定を与える。")]
	public class CActChangeAllParty : CActBase
	{
		public Ord.Client.ePARTYSELECT	m_eSelectParty;
		public bool		m_bDisableAutoSortie;
		public bool		m_bKillUnits;
		public bool		m_bForceInvisible;
		public bool		m_bForceVisible;
		public FsmEvent	m_finishEvent;

		public override void Reset ()
		{
			m_eSelectParty			= 0;
			m_bDisableAutoSortie	= false;
			m_bKillUnits			= false;
			m_bForceInvisible		= false;
			m_bForceVisible			= false;
			m_finishEvent			= null;
		}

		public override void OnEnter ()
		{
			int iIndex;
			// Only bits 0 to 29 are scanned, and bit i selects party index i. For example, a mask
			// of 5 (binary 101) affects parties 0 and 2.
			for (iIndex = 0; iIndex < 30; iIndex++) {
				if (((1 << iIndex) & (int)m_eSelectParty) == 0) {
					continue;
				}

				Ord.Client.Battle.CPartyAgent cAgent = Ord.Client.Battle.CPartyAgent.GetParty (iIndex);
				if (cAgent) {
					if (m_bDisableAutoSortie) {
						cAgent.m_cQuestSet.m_bAutoSortie = false;
					}
					if (m_bKillUnits) {
						cAgent.m_cQuestSet.m_bZeroDamage = false;
						for (int i = 0; i < cAgent.m_pUnits.Length; i++) {
							if (cAgent.m_pUnits[i] != null) {
								// Zero-damage is cleared before a -999 HP change with no duration
								// is applied to each non-null unit.
								cAgent.m_pUnits[i].AddSkillStick (null, -999.0f, 0, Ord.Common.Enum.eUNIT_STATUS_B.HP, "efc_set_empty");
							}
						}
					}

					if (m_bForceInvisible) {
						cAgent.SetForceInvisible (true);
					}
					// When both visibility flags are set, the visible call runs last and wins.
					if (m_bForceVisible) {
						cAgent.SetForceInvisible (false);
					}
				}
			}

			if (m_finishEvent != null) {
				Fsm.Event (m_finishEvent);
			}

			Finish ();
		}
	}
}
