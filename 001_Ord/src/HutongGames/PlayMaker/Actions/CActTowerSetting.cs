/*
 * PlayMaker action that, on entering, gives a tower object's CObjTower component an outer HP
 * setting and can toggle whether occupation is allowed in the current quest setting, then
 * finishes.
 */
using System;
using Ord.Client.Battle;
using Ord.Client.Menu;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("OrdWars")]
	[Tooltip("タワー設定を変更")]
	public class CActTowerSetting : CActBase
	{
		public override void Reset()
		{
			this.m_oTargetTower = null;
			this.m_fTowerGaugeHP = 500f;
		}

		public override void OnEnter()
		{
			if (this.m_oTargetTower != null)
			{
				CObjTower component = (this.m_oTargetTower as GameObject).GetComponent<CObjTower>();
				if (component != null)
				{
					component.SetOuterSettings(0.0, (double)this.m_fTowerGaugeHP);
				}
			}
			if (this.m_bSetEnableOccupation && CMenuMan.Instance.QuestSetting != null)
			{
				// Stores the inverse of m_bEnableOccupation, and only when m_bSetEnableOccupation
				// asks for it.
				CMenuMan.Instance.QuestSetting.m_bNoOccupation = !this.m_bEnableOccupation;
			}
			base.Finish();
		}

		public UnityEngine.Object m_oTargetTower;

		public float m_fTowerGaugeHP;

		public bool m_bSetEnableOccupation;

		public bool m_bEnableOccupation;
	}
}
