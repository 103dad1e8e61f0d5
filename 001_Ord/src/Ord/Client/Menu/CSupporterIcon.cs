/*
 * Drives the notice badge on the home-town supporter icon. Start scans the "Supporter" PlayMaker
 * FSM for CActSupportCondition actions and collects their conditions. Every frame, Update checks
 * those conditions in list order, and the first active one decides the badge. The badge is shown
 * while that condition is unchecked and hidden once CheckedCondition has marked it. The badge
 * stays hidden while the tutorial state is below 99. OpenSupporter clears the shortcut UI and then
 * starts the same FSM.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.Render;


namespace Ord.Client.Menu
{
	public class CSupporterIcon : MonoBehaviour 
	{
		//==========================================================
		// Static
		//==========================================================
		public static CSupporterIcon GetInstance()
		{
			if( CMenuMan.Instance == null )
			{
				return null;
			}

			GameObject go = CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown/UI_SupporterIcon" );
			if( go == null )
			{
				return null;
			}
			return go.GetComponent<CSupporterIcon>();
		}

		//==========================================================
		// Unity
		//==========================================================
		void Awake()
		{
			// Clears every checked flag each time the component wakes.
			for( int no = 0 ; no < m_pbCheckedCond.Length ; ++no )
			{
				m_pbCheckedCond[no] = false;
			}
		}

		void Start()
		{
			ViewNoticeIcon( false );

			m_lsConditions = new List<eSUPPORTCONDITION>();
			PlayMakerFSM fsm = CTutorial.Instance.GetPlaymakerFSM( "Supporter" );
			if( fsm != null )
			{
				// The FSM object is switched on only while its states are scanned and is switched
				// off again at the end of the block.
				fsm.gameObject.SetActive(true);
				fsm.enabled = true;
				for( int stateCc = 0 ; stateCc < fsm.FsmStates.Length ; ++stateCc )
				{
					FsmState state = fsm.FsmStates[ stateCc ];
					if( state == null )
					{
						continue;
					}

					for( int actorCc = 0 ; actorCc < state.Actions.Length ; ++actorCc ) 
					{
						CActSupportCondition act = state.Actions[ actorCc ] as CActSupportCondition;
						if( act == null )
						{
							continue;
						}

						// Only values strictly between FIRSTLAUNCH and MAX are kept. Each kept value is
						// later used as an index into m_pbCheckedCond, which has MAX entries.
						if( act.m_eCondition <= eSUPPORTCONDITION.FIRSTLAUNCH )
						{
							continue;
						}
						if( act.m_eCondition >= eSUPPORTCONDITION.MAX )
						{
							continue;
						}

						// Duplicates are not filtered, so a condition found in two actions is
						// evaluated twice per frame.
						m_lsConditions.Add( act.m_eCondition );
					}
				}
				fsm.gameObject.SetActive(false);
				fsm.enabled = false;
			}
		}

		void Update()
		{
			// 99 acts as the tutorial-finished threshold; below it, the badge is forced off and no
			// condition is checked.
			if( CCLConnect.Instance.m_iTutorialState < 99 )
			{
				ViewNoticeIcon( false );
				return;
			}
			// The debug text lists each condition as active or not and checked or not.
			if( CDebugParam.Instance.DispDebugText && CDebugParam.Instance.DispConnectStats )
			{
				CDebugText.AddText( string.Format( "{0} {1}:エナジータンク満タン"
												 , CheckNotice(eSUPPORTCONDITION.ENERGYTANK_FULL) ? "有効" : "　　"
												 , m_pbCheckedCond[ (int)eSUPPORTCONDITION.ENERGYTANK_FULL ] ? "済" : "ー" 
				                                 ) );
				CDebugText.AddText( string.Format( "{0} {1}:ツリー解放未確認"
				                                , CheckNotice(eSUPPORTCONDITION.UNITTREE_NEW) ? "有効" : "　　"
				                                , m_pbCheckedCond[ (int)eSUPPORTCONDITION.UNITTREE_NEW ] ? "済" : "ー"
				                                ) );
				CDebugText.AddText( string.Format( "{0} {1}:報酬を受け取っていない功績がある"
				                                , CheckNotice(eSUPPORTCONDITION.REWARD_NEW) ? "有効" : "　　"
				                                , m_pbCheckedCond[ (int)eSUPPORTCONDITION.REWARD_NEW ] ? "済" : "ー" 
				                                ) );
				CDebugText.AddText( string.Format( "{0} {1}:アークベリー所持数 {2}個"
				                                , CheckNotice(eSUPPORTCONDITION.ARCBERRY_ENOUGH) ? "有効" : "　　"
				                                , m_pbCheckedCond[ (int)eSUPPORTCONDITION.ARCBERRY_ENOUGH ] ? "済" : "ー" 
				                                , CCLConnect.Listener.PlayerData.num_ticket
				                                ) );
				CDebugText.AddText( string.Format( "{0} {1}:ボーナスタイム中"
				                                , CheckNotice(eSUPPORTCONDITION.BONUSTIME_IN) ? "有効" : "　　"
				                                , m_pbCheckedCond[ (int)eSUPPORTCONDITION.BONUSTIME_IN ] ? "済" : "ー" 
				                                ) );
				CDebugText.AddText( string.Format( "{0} {1}:アークベリーチャレンジ可能"
				                                , CheckNotice(eSUPPORTCONDITION.ARCBERRY_CHALLENGE) ? "有効" : "　　"
				                                , m_pbCheckedCond[ (int)eSUPPORTCONDITION.ARCBERRY_CHALLENGE ] ? "済" : "ー" 
				                                ) );
				// The count is shown minus one, which matches the greater-than-one test in
				// CheckNotice.
				CDebugText.AddText( string.Format( "{0} {1}:イベント開催数 {2}"
				                                , CheckNotice(eSUPPORTCONDITION.EVENTBATTLE_IN) ? "有効" : "　　"
				                                , m_pbCheckedCond[ (int)eSUPPORTCONDITION.EVENTBATTLE_IN ] ? "済" : "ー" 
				                                , (CCLConnect.Listener.EventBattleOpenList.cnt_event-1)
				                                ) );
			}

			// Only the first active condition counts. If ENERGYTANK_FULL comes earlier in the list
			// and is active but checked, the badge is hidden even when a later REWARD_NEW is
			// active and unchecked.
			foreach( eSUPPORTCONDITION _scond in m_lsConditions )
			{
				if( CheckSign(_scond) )
				{
					return;
				}
			}

			// Reached only when no collected condition is active.
			ViewNoticeIcon( false );
		}

		//==========================================================
		// Method
		//==========================================================
		public void OpenSupporter()
		{
			// Opening is refused during tutorial play and while a quest scenario is playing.
			if (CTutorial.Instance != null && CTutorial.Instance.m_bTutorialPlay)		return;

			// Quest中は除く
			if (CQuestMan.Instance != null && CQuestMan.Instance.IsPlayingScenario()) return;

			CSupporterShortcut cShortcutUi = CSupporterShortcut.GetInstance();
			cShortcutUi.Clear();

			CTutorial.Instance.StartPlaymakerFSM( "Supporter", null, false, false );

       		MetapsAnalyticsScript.TrackEvent( "Game_Supporter", "Open" );
		}

		public void ClickShortCut()
		{
		}

		public void ViewNoticeIcon( bool bView )
		{
			( transform.FindChild( "NoticeIcon" ) ).gameObject.SetActive( bView );
		}

		public void CheckedCondition( eSUPPORTCONDITION eCond )
		{
			// Indexed by the enum value; flags are cleared again only in Awake.
			m_pbCheckedCond[(int)eCond] = true;
		}

		/// <summary>
		/// Conditions without a case here, and any failed test, return false.
		/// </summary>
		private bool CheckNotice( eSUPPORTCONDITION eCond ) 
		{
			switch( eCond )
			{
			case eSUPPORTCONDITION.EVENTBATTLE_IN:
				// A count of 2 or more passes.
				if (CCLConnect.Listener.EventBattleOpenList != null && CCLConnect.Listener.EventBattleOpenList.cnt_event > 1)
				{	// 開催中のイベント数が１個以上
					return true;
				}
                break;
            case eSUPPORTCONDITION.BONUSTIME_IN:
                if (CCLConnect.Listener.ChallengeInfo != null && 
                    CCLConnect.Listener.ChallengeInfo.timely_open)
                {	/// ボーナスタイム開催中
                    return true;
                }
                break;
			case eSUPPORTCONDITION.ENERGYTANK_FULL:
				// A negative tick count on the tank timer counts as full.
				if( CLeftTimeMan.Instance != null 
				&&  CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.TANK_NEXT_OPEN].m_LeftTimeSpan.Ticks < 0 )
				{	// エナジータンク(CLeftTimeManとかどうとか)が[0:00](または[----])
					return true;
				}
				break;
			case eSUPPORTCONDITION.UNITTREE_NEW:
				{
					if( CCraft.CheckNewEpic() )
					{	// アイランド開拓段階でアイランドの「NEW」タグで
						return true;
					}
				}
				break;
			case eSUPPORTCONDITION.REWARD_NEW:
				{
					if( CCLConnect.Instance.AchivementData != null
					 && CCLConnect.Instance.AchivementData.ExistsNew() )
					{	///功績データのうち、一つでもNew属性が1であるものがある
						return true;
					}
				}
				break;
			case eSUPPORTCONDITION.ARCBERRY_ENOUGH:
				if( CCLConnect.Listener.PlayerData != null )
				{
					int? _arcberry = CCLConnect.Listener.PlayerData.num_ticket;
					// The nullable ticket count must be present and at least 10.
					if( _arcberry != null && _arcberry >= 10 )
					{	/// アークベリーを10個以上持ってる
						return true;
					}
				}
				break;
			case eSUPPORTCONDITION.ARCBERRY_CHALLENGE:
				if( CLeftTimeMan.Instance != null
				 && CLeftTimeMan.Instance.LeftTimes[CLeftTimeMan.TIME_CATEGORY.BONUS_REWARD].isEnded )
				{	///チャレンジ(LeftTimeManとかどうとか)が[0:00](または[----])
					return true;
				}
				break;
			}

			return false;
		}

		/// <summary>
		/// Returns true whenever the condition is active, whether checked or not, which is what
		/// stops the loop in Update.
		/// </summary>
		private bool CheckSign( eSUPPORTCONDITION eCond )
		{
			if( CheckNotice( eCond ) )
			{
				if( !m_pbCheckedCond[(int)eCond] )
				{
					ViewNoticeIcon( true );
				}
				else
				{
					ViewNoticeIcon( false );
				}
				return true;
			}
			return false;
		}

		//==========================================================
		// member field
		//==========================================================
		public bool[] m_pbCheckedCond = new bool[ (int)eSUPPORTCONDITION.MAX ];

		/// <summary>
		/// Filled in Start with the conditions found in the FSM, in scan order.
		/// </summary>
		private List<eSUPPORTCONDITION> m_lsConditions;
	}
}
