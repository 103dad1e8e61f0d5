/*
 * When the state is entered, copies two flags into the current quest setting, one for the player's
 * battle point gauge and one for the ally gauge, then finishes. Nothing is written without a quest
 * setting.
 */
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Battle;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("チームバトルポイントの増加設定")]
	public class CActTeamBPSetting : CActBase
	{
		public bool m_bBPGaugeNoAdd;
		public bool m_bAllyBPGaugeNoAdd;


		public override void Reset()
		{
			m_bBPGaugeNoAdd = false;
			m_bAllyBPGaugeNoAdd = false;
		}

		public override void OnEnter()
		{
			Ord.Client.Menu.CMenuMan cMenu = Ord.Client.Menu.CMenuMan.Instance;
			
			if( cMenu.QuestSetting != null ) {
				cMenu.QuestSetting.m_bBPGaugeNoAdd = m_bBPGaugeNoAdd;
				cMenu.QuestSetting.m_bAllyBPGaugeNoAdd = m_bAllyBPGaugeNoAdd;
			}

			Finish();
		}
	}
}
