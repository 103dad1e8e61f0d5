/*
 * Holds two actions for the supporter feature. CActSupportCondition checks one condition against
 * connection data, timers or craft state. When it holds, it tells the supporter icon and raises an
 * optional event. CActSupportShortcut shows or hides the shortcut button and points it at a
 * section and header label, looked up from a static table built once.
 */
using UnityEngine;

using Ord.Common;
using Ord.Common.Enum;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Common;
using Ord.Client.Menu;

namespace HutongGames.PlayMaker.Actions
{
	/// <summary>
	/// Supporter-Icon を表示させる条件取得
	/// </summary>
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("ユーザー進行度や、ユーザーの現在の情報からイベントを発行")]
	public class CActSupportCondition : CActBase
	{
		public eSUPPORTCONDITION	m_eCondition;	// サポーターアイコンを表示させる条件
		public eFIRST_LANCH_FLAG	m_eLaunchFlag;	// 初回起動時に利用。m_eCondition が FIRSTLAUNCH 以外の時は無視。Server に保存している初回起動フラグの番号を指定
		public FsmEvent				m_finishEvent;


		public override void Reset()
		{
		}

		public override void OnEnter()
		{
			bool bSupported						= false;	// 要求を満たすとき true
			// A debug dummy condition other than NOTHING overrides all real checks, and only a
			// matching m_eCondition passes.
			if ( CDebugParam.Instance.DummySupport != eSUPPORTCONDITION.NOTHING ) {
				if ( m_eCondition == CDebugParam.Instance.DummySupport ) {
					bSupported	= true;
				}

			} else {
				switch (m_eCondition) {
				// 初回起動時
				case eSUPPORTCONDITION.FIRSTLAUNCH:
					// Passes only when the stored tutorial state equals the chosen launch flag
					// exactly, not when it is past it.
					if (CCLConnect.Instance.m_iTutorialState == (int) m_eLaunchFlag) {
						bSupported	= true;
					}
					break;
				// イベントバトルが開催中
				case eSUPPORTCONDITION.EVENTBATTLE_IN:
					if (CCLConnect.Listener.EventBattleOpenList != null) {
						// cnt_event must be above 1, so a count of exactly 1 does not pass.
						if (1 < CCLConnect.Listener.EventBattleOpenList.cnt_event) {
							bSupported	= true;
						}
					}
					break;
				// ボーナスタイムゾーン中
				case eSUPPORTCONDITION.BONUSTIME_IN:
					if (CCLConnect.Listener.ChallengeInfo != null) {
						if (CCLConnect.Listener.ChallengeInfo.timely_open) {
							bSupported	= true;
						}
					}
					break;
				// エネルギータンクが満タン
				case eSUPPORTCONDITION.ENERGYTANK_FULL:
					if (CLeftTimeMan.Instance != null) {
						// A negative remaining time means the next tank opening is already past
						// due.
						if (CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN].m_LeftTimeSpan.Ticks < 0) {
							bSupported	= true;
						}
					}
					break;
				// ユニットツリーに新しいレア
				case eSUPPORTCONDITION.UNITTREE_NEW:
					if (CCraft.CheckNewEpic()) {
						bSupported = true;
					}
					break;
				// 報酬に獲得済みで未回収
				case eSUPPORTCONDITION.REWARD_NEW:
					if (CCLConnect.Instance.AchivementData != null && CCLConnect.Instance.AchivementData.ExistsNew ()) {
						bSupported = true;
					}
					break;
				// ユニット育成の素材が足りている
				case eSUPPORTCONDITION.GROWTH_UNIT:
					break;
				// アークベリーが足りている
				case eSUPPORTCONDITION.ARCBERRY_ENOUGH:
					if (CCLConnect.Listener.PlayerData != null) {
						// Needs at least 10 tickets. A null num_ticket fails the check.
						if (CCLConnect.Listener.PlayerData.num_ticket != null && CCLConnect.Listener.PlayerData.num_ticket >= 10) {
							bSupported	= true;
						}
					}
					break;
				// アークベリー挑戦可能
				case eSUPPORTCONDITION.ARCBERRY_CHALLENGE:
					if (CLeftTimeMan.Instance != null) {
						// Passes once the bonus reward timer entry exists and reports that it has
						// ended.
						if (	CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD] != null &&
							CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD].isEnded )
						{
							bSupported	= true;
						}
					}
					break;
				}
			}

			// The icon notice and the event happen only when the condition passed. Finish runs
			// either way.
			if (bSupported) {
				// サポーター機能に条件を達成したことを伝える
				CSupporterIcon.GetInstance().CheckedCondition(m_eCondition);

				// サポートアイコン表示の場合はイベント発行
				if (m_finishEvent != null) {
					Fsm.Event (m_finishEvent);
				}
			}

			Finish ();
		}
	}


	/// <summary>
	/// ショートカットボタンの表示と遷移先を設定
	/// </summary>
	[ActionCategoryAttribute("OrdWars")]
	[TooltipAttribute("サポーター機能のショートカットボタンの表示と、遷移先を設定")]
	public class CActSupportShortcut : CActBase
	{
		/// <summary>
		/// One shortcut target: the section name to open and the header label shown for it.
		/// </summary>
		public class CCutOne {
			public string		m_sSectionName;
			public eMODE_NAME	m_eLabel;
		}

		public bool											m_bDisplay;				// ショートカットボタンを表示するかどうか
		public eFunction									m_eDestination;			// 遷移先
		/// <summary>
		/// Shared by all instances and filled once by the static constructor. OnEnter ignores
		/// destinations that are missing from it.
		/// </summary>
		public static System.Collections.Generic.Dictionary<eFunction, CCutOne>	s_dtDest;

		static CActSupportShortcut() {
			System.Collections.Generic.Dictionary<eFunction, CCutOne> dtOne = new System.Collections.Generic.Dictionary<eFunction, CCutOne>();
			// Nine destinations are registered. Add would throw while building the table if a key
			// were repeated.
			dtOne.Add (eFunction.GATE,			new CCutOne {m_sSectionName = "CSect_BattleMode",			m_eLabel = eMODE_NAME.HEADER_BATTLE_MODE});			// バトル
			dtOne.Add (eFunction.GACHA,			new CCutOne {m_sSectionName = "CSect_GachaSelect",			m_eLabel = eMODE_NAME.HEADER_GACHA_CHOISE});	// カプセル
			dtOne.Add (eFunction.LIB,		new CCutOne {m_sSectionName = "CSect_CollectionMenu",		m_eLabel = eMODE_NAME.HEADER_COLLECTION_MENU});		// 図鑑
			dtOne.Add (eFunction.SHOP,	new CCutOne {m_sSectionName = "CSect_PurchaseItemStore",	m_eLabel = eMODE_NAME.HEADER_ITEM_SHOP});					// ラボアイテム購入
			dtOne.Add (eFunction.IZUMI,	new CCutOne {m_sSectionName = "CSect_FountainWisdom",		m_eLabel = eMODE_NAME.FORUM_MODE});		// 知恵の泉
			dtOne.Add (eFunction.ETANK,					new CCutOne {m_sSectionName = "CSect_Tank",					m_eLabel = eMODE_NAME.HEADER_TANK});					// タンク
			dtOne.Add (eFunction.DECK,		new CCutOne {m_sSectionName = "CSect_DeckOrganize",			m_eLabel = eMODE_NAME.HEADER_EDIT_MODE});		// 編成
			dtOne.Add (eFunction.ALTAR_CRAFT,		new CCutOne {m_sSectionName = "CSect_CraftSelect",			m_eLabel = eMODE_NAME.HEADER_CRAFTANDGROW_MODE});			// ユニットツリー
			dtOne.Add (eFunction.SCORE,			new CCutOne {m_sSectionName = "CSect_CollectionMission",	m_eLabel = eMODE_NAME.HEADER_BATTLE_MISSION});				// 達成報酬
			s_dtDest	= dtOne;
		}


		public override void Reset()
		{
			m_bDisplay		= false;
			m_eDestination	= eFunction.GATE;
		}

		public override void OnEnter()
		{
			CSupporterShortcut cShortCut = CSupporterShortcut.GetInstance();
			if (cShortCut == null) {
				// Without a shortcut instance, the action returns without calling Finish.
				return;
			}

			// Visibility is applied before the lookup, so it changes even for an unmapped
			// destination.
			cShortCut.OpenShortCut (m_bDisplay);

			if (!s_dtDest.ContainsKey (m_eDestination)) {
				// An unmapped destination also returns before Finish.
				return;
			}
			cShortCut.SetShortCut (s_dtDest[m_eDestination].m_sSectionName, s_dtDest[m_eDestination].m_eLabel);

			Finish();
		}
	}
}
