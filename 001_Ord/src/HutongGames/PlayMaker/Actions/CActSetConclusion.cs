/*
 * When the state is entered, sets the chosen battle conclusion on the current quest setting and
 * finishes at once. Without a quest setting, nothing is recorded. Reset leaves the field
 * unchanged.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions 
{
	/// <summary>
	/// 指定した勝敗フラグを立てる
	/// </summary>
	[ActionCategory ("OrdWars")]
	[Tooltip ("指定した勝敗フラグを立てる")]
	public class CActSetConclusion : CActBase
	{
		public Ord.Client.eBATTLECONCLUSION m_eConclusion;

		public CActSetConclusion ()
		{
		}

		public override void Reset ()
		{
		}

		public override void OnEnter ()
		{
			Ord.Client.Menu.CMenuMan cMenu = Ord.Client.Menu.CMenuMan.Instance;

			if (cMenu.QuestSetting != null) {
				cMenu.QuestSetting.SetConclusion (m_eConclusion);
			}

			Finish ();
		}
	}
}
