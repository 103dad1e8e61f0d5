/*
 * A PlayMaker action that copies m_bCan into the current quest setting's mission-achievable flag
 * when the state is entered, then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("ミッションの条件達成を有効/無効化")]
	public class CActCanAchievedMission : CActBase
	{
		public bool m_bCan;


		public override void Reset()
		{
			m_bCan = false;
		}

		public override void OnEnter()
		{
			Ord.Client.Menu.CMenuMan cMenu = Ord.Client.Menu.CMenuMan.Instance;
			// Without a quest setting, the write is skipped.
			if( cMenu.QuestSetting != null ) {
				cMenu.QuestSetting.m_bCanAchievedMission = m_bCan;
			}
			Finish();
		}
	}
}
