/*
 * Serialisable tower override that pushes its gauge HP, with a zero starting gauge, onto the tower
 * found at m_iIndex in CObjTower.s_pcTowerAll.
 */
using System;
using UnityEngine;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Battle;
using Ord.Client.Network;
using Ord.Client.Menu;

namespace Ord.Client
{
    [Serializable]
	public class CTowerSetting {
		public Int32 m_iIndex = 0;
		public eTEAMID m_eTeam = eTEAMID.NULL_TEAM;
		public Single m_fTowerGaugeHP = 500;

		public CTowerSetting() {
			m_iIndex			= 0;
			m_eTeam				= eTEAMID.NULL_TEAM;
			m_fTowerGaugeHP		= 500;
		}
		public void OverwriteSetting() {
			// The current gauge is always passed as 0; only m_fTowerGaugeHP comes from the
			// setting, and m_iIndex must be a valid index into s_pcTowerAll.
			Single fTowerGauge = 0;
			CObjTower.s_pcTowerAll[m_iIndex].SetOuterSettings(fTowerGauge, m_fTowerGaugeHP);
		}
	}
}
