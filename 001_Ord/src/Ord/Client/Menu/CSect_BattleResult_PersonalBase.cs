using UnityEngine;
using Ord.Common.Enum;
using Ord.Client.Render.Data;
using Ord.Client.Render.UI.MenuParts;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.PlayerData;
using Ord.Client.Common;
using CSNS = Ord.Common.CSNS;
using FieldMode = Ord.Common.FieldMode;

namespace Ord.Client.Menu {
	/// <summary>
	/// 個人リザルト
	/// </summary>
	public class CSect_BattleResult_PersonalBase : CSect_BattleResultBase {
		/// <summary>
		/// 武装のレベルが１０上がったか？
		/// </summary>
		protected bool						m_is10LevelSpan;
		/// <summary>
		/// 武装のレベルの上がった回数
		/// </summary>
		protected int						m_Level10Span;

		/// <summary>
		/// GUIテーブル: the skip button, then rematch and return (shown when the result has run).
		/// </summary>
		protected override void GUITable(){
			m_pData = new CUIPartsData[]{
				new CUIPartsData( CTrs.T( "スキップ" ), "MenuPanel/BattleResult/Header/SkipButton", "OnClickSkipButton" ),
				new CUIPartsData( CTrs.T( "再戦" ), "MenuPanel/BattleResult/Personal/Rematch/RematchButton", "OnClickRematchButton" ),
				new CUIPartsData( CTrs.T( "母艦へ" ), "MenuPanel/BattleResult/Personal/Rematch/ReturnButton", "OnClickHomeTown" ),
			};
		}

		/// <summary>
		/// バインド処理
		/// </summary>
		public override void OnBind() {
			base.OnBind();
			// Level span state is reset on each bind so a share from the last result is not
			// repeated.
			m_is10LevelSpan = false;
			m_Level10Span	= 0;
		}

		/// <summary>
		/// セパレート処理
		/// </summary>
		public override void OnSeparate() {
			CMenuMan.Instance.SetBattleScene( false);
			// BGM is stopped and the banner closed before base separation tears the screen down.
			CBattleResultManager.Instance.StopBGM();//バトルBGM停止
			CUIInformationBanner.Instance.Close();
			base.OnSeparate();
			m_isStart = false;
			Ord.Client.Sound.CSoundMan.Play( "SE_c_0002" );
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public override void Update() {
			base.Update();
			// In debug auto skip, the personal screen moves straight to a rematch when the timer
			// runs out.
			if( m_isAutoSkip == true ) {
				m_NextTime -= Time.deltaTime;
				if( m_NextTime <= 0.0f ) {
					OnClickRematchButton();
				}
			}
		}

		/// <summary>
		/// タイトルの取得
		/// </summary>
		public override string Caption() {
			return CTrs.T( "個人リザルト" );
		}

		/// <summary>
		/// スキップボタンクリック
		/// </summary>
		public override void OnClickSkipButton() {
			if( CBattleResultManager.Instance.PushSkipButton() == true ) {

				if( CMenuMan.Instance.IsQuest() == false && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING ) {
					CLobiRecController.Instance.OnBattleEnd();
				}

				CEventBattleData.cEventData eventData = null;
				if( CCLConnect.Listener.EventBattleOpenList != null ) {
					CEventBattleData eventBattleData = new CEventBattleData( CCLConnect.Listener.EventBattleOpenList );
					foreach( int id in eventBattleData.EventIDs ) {
						// Only the first open event with addTargetEvent equal to 1 is used, taken
						// in EventIDs order.
						if( eventBattleData.GetEventData( id ).addTargetEvent == 1 ) {
							eventData = eventBattleData.GetEventData( id );
							break;
						}
					}
				}

				// With no target event, or while the tutorial is on below state 97, the normal
				// exit runs instead of the event reward popup.
				if( eventData == null || ( CDebugParam.Instance.Tutorial.TutorialOn == true && CCLConnect.Instance.m_iTutorialState < 97 ) ) {
					bool stampPlusOne = true;
					// Tutorial states 45 and 79 leave the stamp count unchanged on exit.
					if( CCLConnect.Instance.m_iTutorialState == 45 ) {
						stampPlusOne = false;
					} else if( CCLConnect.Instance.m_iTutorialState == 79 ) {
						stampPlusOne = false;
					}
					CBattleResultManager.Instance.ExitPersonalResultSection( stampPlusOne );
					if( m_is10LevelSpan == true ) {
						SetFaceBookShare();
					}

					if( CMenuMan.Instance.IsQuest() == false && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING ) {
						if( CCLConnect.Listener.FieldMode == FieldMode.GodLevel ) {
							OpenPurchaseInformationBanner();
						}
					}
				} else {
					//消化時間に合わせたボードの表示
					CUIEventRewardPopup.Instance.SetPurchaseData( CCLConnect.Listener.GameResult.event_boost_end_time, CCLConnect.Listener.GameResult.event_boost, false );
					// The second value is the points gained this battle: current minus last
					// marathon points, for example 1500 - 1200 = 300.
					CUIEventRewardPopup.Instance.OpenAndResultAction( CCLConnect.Listener.GameResult.MarathonPoint, ( CCLConnect.Listener.GameResult.MarathonPoint - CCLConnect.Listener.GameResult.LastMarathonPoint ), CCLConnect.Listener.GameResult.event_boost );
				}
				// Cleared after the skip step so the share fires at most once per result.
				m_is10LevelSpan = false;
				m_Level10Span	= 0;
			}
		}

		/// <summary>
		/// 再戦処理
		/// </summary>
		public void OnClickRematchButton(){
			CSNS.Instance.Hide();
			NextBattleCount++;
			// Recording approval is asked for only in non-training battles that were not skipped;
			// the jump then waits for the window callback.
			if( CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING && CSect_BattleResultBase.m_isSkipResult == false ) {
				CLobiRecController.Instance.OpenApprovalWindow( () => { OnClickJumpSect( "CSect_BattleWorld" ); } );
			} else {
				OnClickJumpSect( "CSect_BattleWorld" );
			}
			// Skip is cleared right away, before any deferred jump runs.
			CSect_BattleResultBase.m_isSkipResult = false;
		}

		/// <summary>
		/// 母艦内に入る処理
		/// </summary>
		public void OnClickHomeTown(){
			CSNS.Instance.Hide();
			CCLConnect.Instance.ExitGameRoom();
			// Leaving to the home town resets the battle number to 1.
			NextBattleCount = 1;
			OnClickJumpSect( "CSect_HomeTown" );
		}

		/// <summary>
		/// ミッションと実績の達成状況のセット
		/// </summary>
		protected void SetMissionAndAchievementData(){
			// デイリーミッション
			CBattleResultManager.Instance.m_bTankChallengeComp = false;
			CBattleResultManager.Instance.m_bAssistChallengeComp = false;
			CBattleResultManager.Instance.m_bStrikeChallengeComp = false;
			for( int i = 0; i < 3; i++ ) {
				// The array's first three entries are read in order as tank, assist and strike
				// challenge completion; a null array leaves all three false.
				if( CCLConnect.Instance.ScoreData.DailyScore.GetAryAchieve() != null && CCLConnect.Instance.ScoreData.DailyScore.GetAryAchieve()[ i ] == 1 ) {
					switch( i ) {
					case 0:
						CBattleResultManager.Instance.m_bTankChallengeComp = true;
						break;
					case 1:
						CBattleResultManager.Instance.m_bAssistChallengeComp = true;
						break;
					case 2:
						CBattleResultManager.Instance.m_bStrikeChallengeComp = true;
						break;
					}
				}
			}
			// Server mission data must be applied before the update lists are checked against it.
			CCollectionMission.ReflectServerData();
			// 達成チェック（ミッション）
			foreach( int checkId in CCLConnect.Instance.AchivementData.UpdateList ) {
				// Material achievements are left out of the completion list.
				if( CCollectionMission.GetMissionData( checkId ) != null && CCollectionMission.GetMissionData( checkId ).type != eACHIEVEMENT.SEND_ITEMBOX ) {
					CBattleResultManager.Instance.AddMissionData( CCollectionMission.GetMissionData( checkId ).name, true, checkId );
				}
			}

			// 達成チェック
			foreach( int checkId in CCLConnect.Instance.ScoreData.UpdateList ) {
				// Lists missions at least 80% done but not complete; for example with a goal of
				// 50, points from 40 to 49 qualify.
				if( CCollectionMission.GetMissionGroup( checkId ) != null && CCollectionMission.GetMissionGroup( checkId ).nowPoint >= CCollectionMission.GetMissionGroup( checkId ).objectivePoint * 0.8f && CCollectionMission.GetMissionGroup( checkId ).nowPoint < CCollectionMission.GetMissionGroup( checkId ).objectivePoint ) {
					CBattleResultManager.Instance.AddMissionData( CCollectionMission.GetMissionGroup( checkId ).TitleText, false, -1 );
				}
				if( CCollectionMission.GetAchievementGroup( checkId ) != null && CCollectionMission.GetAchievementGroup( checkId ).nowPoint >= CCollectionMission.GetAchievementGroup( checkId ).objectivePoint * 0.8f && CCollectionMission.GetAchievementGroup( checkId ).nowPoint < CCollectionMission.GetAchievementGroup( checkId ).objectivePoint ) {
					CBattleResultManager.Instance.AddMissionData( CCollectionMission.GetAchievementGroup( checkId ).TitleText, false, -1 );
				}
			}
		}

		/// <summary>
		/// 次のレベルの経験値をサーバーにセット
		/// </summary>
		public void SetNextExpRefer( int nextExp ) {
			CCLConnect.Instance.ScoreData.SetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 89, nextExp );
		}

		/// <summary>
		/// フェイスブック送信
		/// </summary>
		public void SetFaceBookShare(){
			// The shared level is the count of ten-level steps times ten, for example 3 steps
			// gives 30.
			CFacebookAccess.Instance.FBShareGodLevel( m_Level10Span * 10 );
		}

		/// <summary>
		/// インフォメーションバナーを開く
		/// </summary>
		public void OpenPurchaseInformationBanner() {
			// The second argument is true while the tutorial is on and below state 97.
			CUIInformationBanner.Instance.Open( CWebAPIAccess.Instance.m_ListBannerData, CDebugParam.Instance.Tutorial.TutorialOn && CCLConnect.Instance.m_iTutorialState < 97, false, true );
		}
	}
}
