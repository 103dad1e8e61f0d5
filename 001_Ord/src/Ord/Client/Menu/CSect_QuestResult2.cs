/*
 * Holds the quest result screen and a pass-through section for network errors.
 * CSect_QuestResult2.Update works in phases. On the first frame it fills the recording metadata,
 * reads CQuestResult, works out the new-clear and best-score flags, and starts WaitLeavingGame. It
 * then waits for the leave to finish and sends ConnectQuestClear when needed, repeating either
 * call after an error dialog closes. Next it fades out on tap; whenever m_bJump is set it exits
 * the room and jumps onward. CSect_NetworkError ends the game, exits the room and asks for
 * CSect_ErrorDisplay on each update.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Menu;
using Ord.Client.Battle;

namespace Ord.Client.Menu {
	[OrdMenuResist("CSect_QuestResult2")]    
	public class CSect_QuestResult2 : CSect_BattleBase {
		CQuestResult m_cQuestResult;

		bool m_bLeaveConnect;		// クエスト終了通信中か
		bool m_bScoreConnect;		// スコア通信中か
		bool m_bScoreUpdate;		// スコア送信が必要か

		// UIテーブルを指定
		protected override void GUITable()
		{
			// Empty table: this screen registers no header buttons.
			m_pData = new CSect_Base.CUIPartsData[]
			{
			};
		}
		
		public override string Caption() { return CTrs.T("クエストリザルト"); }
		public override string[] MyPrefabName() { return new string[] { "MenuPanel/QuestResult" }; }
		public override void OnBind()
		{
			base.OnBind();
			// Records "QuestResult" as the local relay point when the screen binds.
			CLocalSaveData.SaveRelayPoint("QuestResult");
		}
		public override void OnSeparate() {
			// Nulled on leave so the next bind rebuilds the result in the first Update.
			m_cQuestResult = null;

			base.OnSeparate();
			CMenuMan.Instance.SetBattleScene(false);
			CMapMan.Instance.GameStop();
		}
		
		// 更新
		public override void Update () {
			base.Update ();

			// リザルトの生成が完了したか
			if (m_cQuestResult == null) {
				// リザルトの生成
				MQuestMasterData data;
				MQuestMaster.Instance.TryGetMasterData(CQuest.s_ChallengeQuestID, out data);

				CLobiRecController.Instance.Meta.AddScene(eLobiCategory.STORYMODE);
				// The subtitle key is Episode_id + 1, so episode 0 reads QUEST_SUBTILTE entry 1.
				CLobiRecController.Instance.Meta.SetChapterName(TextManager.Instance.GetText(eTEXT.QUEST_SUBTILTE, data.Episode_id + 1));
				CLobiRecController.Instance.Meta.SetQuestName(TextManager.Instance.GetText(eTEXT.QUEST_TITLE, data.ID));

				// リザルトの取得
				m_cQuestResult = m_oMyPrefabs[0].GetComponent<CQuestResult>();
				m_bScoreUpdate = false;
				CQuest.s_bQuestSuccess = false;
				if (m_cQuestResult.m_bClear) {
					// 新規クリアか
					if (!CQuest.s_cQuestData.IsClear(CQuest.s_ChallengeQuestID)) {
						m_cQuestResult.m_bNewClear = true;
					} else {
						m_cQuestResult.m_bNewClear = false;
					}
					
					// Example: a stored best of 1200 and a result of 1500 store 1500, mark the
					// score for sending and clear m_bJump. A result of 1000 changes nothing.
					if (CQuest.s_QuestScore < m_cQuestResult.m_iQuestScore) {
						CQuest.s_QuestScore = m_cQuestResult.m_iQuestScore;
						m_cQuestResult.m_bJump = false;
						m_bScoreUpdate = true;
                    }
					CQuest.s_bQuestSuccess = true;
				} else {
					m_cQuestResult.m_bNewClear = false;
				}

				// LeaveGameConnect
				CCLConnect.Instance.WaitLeavingGame();
				// Starts the leave phase. The else branch below handles the leave, the score send
				// and the tap in that order.
				m_bLeaveConnect = true;
			} 
			// 操作を開始するか
			else {
				if (m_bLeaveConnect) {
					// エラー処理の終了を待機
					if (CCLConnect.Instance.m_bConnectError) {
						// After an error, the leave call is repeated only once the error dialog
						// has closed; until then each frame returns here.
						if (!CCLConnect.Instance.IsErrorDisplay())
						{
							CCLConnect.Instance.WaitLeavingGame();
							CCLConnect.Instance.m_bConnectError = false;
						}
						return;
					}
					
					// 通信終了したか
					if (CCLConnect.Instance.IsOnline == false) {
						m_bLeaveConnect = false;
						
						// スコア更新通信
						if (m_bScoreUpdate || m_cQuestResult.m_bNewClear) {
							CCLConnect.Instance.ConnectQuestClear(CQuest.s_ChallengeQuestID, m_cQuestResult.m_iQuestScore);
							m_bScoreConnect = true;
						}
						
					}
				} else if (m_bScoreConnect) {
					// 通信終了したか
					if (CCLConnect.Instance.IsOnline == false) {
						// エラー処理の終了を待機
						if (CCLConnect.Instance.m_bConnectError) {
							if (!CCLConnect.Instance.IsErrorDisplay())
							{
								// Same retry rule as the leave phase: the send is repeated after
								// the error dialog closes.
								CCLConnect.Instance.ConnectQuestClear(CQuest.s_ChallengeQuestID, m_cQuestResult.m_iQuestScore);
								CCLConnect.Instance.m_bConnectError = false;
							}
							return;
						}
						
						m_bScoreConnect = false;
					}
				} else {
					if (m_cQuestResult.m_IsTap){
						// The tap fade runs only after both connection phases have ended, and
						// calls "FadeComp" on the result object.
						CFadeManager.FadeOut(0.2f, m_cQuestResult.gameObject, "FadeComp");
					}
				}
				
				// 戻るボタン遷移
				if (m_cQuestResult.m_bJump) {
					CCLConnect.Instance.ExitGameRoom();
					m_cQuestResult.m_bJump = false;

					// チュートリアル中なら専用の戻り先に飛ばす
					if (CTitle.ISBeginner())
					{
						OnClickJumpSect("CSect_HomeTown");

						// チュートリアル進行状況更新
						CCLConnect.Instance.ConnectTutorialProgressUpdate((int)Ord.Common.Enum.eFIRST_LANCH_FLAG.BATTLE_TUTORIAL_FINISH);

						return;
					}
					// 通常のリザルトからの戻り先
					else
					{
						OnClickJumpSect("CSect_BattleQuest2");
						return;
					}
				}
			}
		}
	}

	

	// ネットワークエラーへの切断用シーン
	// 切断用シーンを経由しないとエラー画面で次に進まなくなるだけ
	[OrdMenuResist("CSect_NetworkError")]
	public class CSect_NetworkError : CSect_BattleBase
	{
		// UIテーブルを指定
		protected override void GUITable()
		{
			// No UI parts for this pass-through section.
			m_pData = null;
		}
		
		public override string Caption() { return string.Empty; }
		
		public override void OnBind()
		{
			base.OnBind();

			CMapMan.Instance.GameEnd();
			CCLConnect.Instance.ExitGameRoom();
		}

		public override void Update ()
		{
			base.Update();
			
			// Requests the error display section on every update until the section changes.
			CMenuMan.Instance.ChangeSect("CSect_ErrorDisplay");
		}
	}
}
