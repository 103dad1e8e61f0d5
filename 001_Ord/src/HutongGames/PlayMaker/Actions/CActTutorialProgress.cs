/*
 * Sends first-battle tutorial progress to the server. Each flag is sent at most once and only in
 * increasing order, tracked in statics shared by all instances.
 */
using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("初回バトルチュートリアルの進行状況を送信")]
	public class CActTutorialProgress : CActBase
	{
		public eFIRST_LANCH_FLAG	m_eLaunchFlag;

		private static float s_LastSendTime							= 0f;
		private static eFIRST_LANCH_FLAG s_LastSendFlag				= eFIRST_LANCH_FLAG.FIRST_LANCH;	// 最後に送信したフラグ


		public override void Reset()
		{
			m_eLaunchFlag = eFIRST_LANCH_FLAG.GET_FIRST_GACHA;
		}

		public override void OnEnter()
		{
			// Nothing is sent once the stored tutorial state has reached
			// UPDATE_429_MYROOM_COMPLETE.
			if(! (CCLConnect.Instance.m_iTutorialState >= (int)eFIRST_LANCH_FLAG.UPDATE_429_MYROOM_COMPLETE) ) {
				// A flag that is not above the last one sent, such as a repeat, is dropped.
				if( (int)s_LastSendFlag < (int)m_eLaunchFlag ) {
					s_LastSendFlag		= m_eLaunchFlag;
					CCLConnect.Instance.ConnectTutorialProgressUpdate_Listener2 ((int)m_eLaunchFlag);

					// 送信時間を記録
					s_LastSendTime	= Time.realtimeSinceStartup;
				}
			}

			Finish();
		}
	}
}
