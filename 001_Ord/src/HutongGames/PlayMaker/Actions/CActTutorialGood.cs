/*
 * Two actions that show or hide the theater blackboard. The first passes 800 and a configurable
 * vertical position. The second passes 1000 and position 0.
 */
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Battle;
using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
	#region Blackboard
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("黒板を出す")]
	public class CActBlackBoard : CActBase
	{
		public bool m_bView;
		public float m_fPosY;


		public override void OnEnter()
		{
			Ord.Client.Render.UI.SharePanel.CUITheater.Instance.ViewBlackBoard( m_bView, 800, m_fPosY );
		}
	}

	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("黒板を出す(Curtain_ALL)")]
	public class CActBlackBoardALL : CActBase
	{
		public bool m_bView;


		public override void OnEnter()
		{
			Ord.Client.Render.UI.SharePanel.CUITheater.Instance.ViewBlackBoard( m_bView, 1000, 0f );
		}
	}
	#endregion
}
