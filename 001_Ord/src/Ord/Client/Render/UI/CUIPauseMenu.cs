/*
 * Shows the in-battle pause menu. The open button has to be held for three Update frames before
 * SetPauseMenu opens the menu. OpenWindow always hides every window first and then shows only the
 * one requested, and it tracks whether the main menu is the current view. Menu buttons 1 to 4 lead
 * to the gimmick, operation, mission and retire views. The static IsOpenMenu flag records whether
 * the menu is open. In SINGLE battle mode, opening the menu pauses the quest battle and closing it
 * restores the pause state seen at opening. The device back button, read in Update, either closes
 * the menu or returns from a sub window to the main menu.
 */
using UnityEngine;
using Ord.Common;
using Ord.Client.Render.UI.ShareParts;
using Ord.Client.Network;
using Ord.Client.Render.UI;
using Ord.Client.Menu;
using Ord.Client.Battle;

namespace Ord.Client.Render.UI
{
	/// <summary>
	/// バトル中ポーズメニュークラス
	/// </summary>
	public class CUIPauseMenu : MonoBehaviour
	{
		#region 定数

		/// <summary>
		/// 開いているWindowのタイプ
		/// </summary>
		enum eWINDOWTYPE
		{
			/// <summary>
			/// CLOSE only hides the windows; whether the menu root is shown is set separately by
			/// SetPauseMenu.
			/// </summary>
			CLOSE,		// いっけん何も表示していないのと表示上は同じだがそうでもない
			MAINMENU,	// メニュー表示○
			GIMMICK,	// ギミック表示
			OPERATION,	// 操作
			MISSION,	// ミッションリスト
			RETIRE,		// ゲーム中断
		}

		#endregion

		#region プロパティ
		/// <summary>
		/// Written only when the menu opens in SINGLE mode, and passed back to BattlePause when it
		/// closes.
		/// </summary>
		private bool m_beforePause;			// ポーズし始めた段階でポーズしていたかどうか 1台バトルのみ機能する

		// 各オブジェクト
		private Transform	m_tPauseMenuRoot;			// 子供全部

		private UIEventTrigger m_OpenMenuButton;		// メニューを開くためのボタン

		private GameObject	m_goGameQuitSelect;			// メニュー終了確認

		// 開閉してるオブジェクトのルート
		private GameObject m_goMenuWindowRoot;			// ルート

		// ウィンドウ全部
		private GameObject m_goMainMenuWindow;			// メニューの項目が出てるウィンドウ
		private GameObject m_goCommonParts;				// 操作画面などの共通パーツ
		private UIButton	m_CommonBackButton;			// 操作画面などの共通パーツ		
		private UILabel m_CommonTitleLabel;				// 操作画面などの共通パーツ
		private UIButton	m_MenuButton1;				// メニューボタン１
		private UIButton	m_MenuButton2;				// メニューボタン２
		private UIButton	m_MenuButton3;				// メニューボタン３
		private UIButton	m_MenuButton4;				// メニューボタン４
		private UIButton	m_MenuCloseButton;			// 戻るボタン（開閉ボタンの上くらいにある）
		private UIButton	m_MenuInvisibleCloseButton;	// 戻るボタン（目に見えない奴、こいつだけAnchorRightの子供なので独立して制御できる）
		private GameObject	m_goOperationWindow;		// 操作確認
		private GameObject m_goGimmickWindow;			// ギミック確認
		private GameObject m_goMissionWindow;			// ミッション確認
		private GameObject m_goRetireWindow;			// ゲーム中断	

		private GameObject	m_goNowOpenWindow;			// 今表示しているウィンドウ
		/// <summary>
		/// Static, so it is shared by every instance and readable from other classes; Awake resets
		/// it to false.
		/// </summary>
		public static bool IsOpenMenu = false;			// ポーズメニュー開いてるかどうかフラグ

		/// <summary>
		/// True only while the MAINMENU view is shown; Update uses it to choose between closing the
		/// whole menu and going back to the main menu.
		/// </summary>
		private bool m_isOpenRootMenu = false;			// MainMenuが開いているかどうかしか見ていない
		public int m_ViewMissionDataNum = 3;
		private int m_MissionNum;

		/// <summary>
		/// Counts Update frames while the open button is held; it is reset only in
		/// OnReleaseOpenMenuButton.
		/// </summary>
		private int m_OpenSpanCount = 0;
		private bool m_isMenuOnPress = false;

		#endregion

		#region 初期化関連
		void Awake()
		{
			// アウェイク終わりで自動的に閉じてることを保障したいので静的変数は明示的に初期化しておく
			IsOpenMenu = false;

			m_tPauseMenuRoot = transform;
			m_OpenMenuButton = m_tPauseMenuRoot.FindChild("Anchor_Right/MenuButton").GetComponent<UIEventTrigger>();

			m_goMenuWindowRoot = m_tPauseMenuRoot.FindChild("Anchor_Center/MenuWindow").gameObject;
			m_goMainMenuWindow = m_goMenuWindowRoot.transform.FindChild("MainMenuWindow").gameObject;
			m_goOperationWindow = m_goMenuWindowRoot.transform.FindChild("OperationWindow").gameObject;
			m_goGimmickWindow = m_goMenuWindowRoot.transform.FindChild("GimmickWindow").gameObject;
			m_goMissionWindow = m_goMenuWindowRoot.transform.FindChild("MissionWindow").gameObject;
			m_goRetireWindow = m_goMenuWindowRoot.transform.FindChild("RetireWindow").gameObject;

			m_goCommonParts = m_goMenuWindowRoot.transform.FindChild("CommonParts").gameObject;
			m_CommonBackButton = m_goCommonParts.transform.FindChild("BackButton").GetComponent<UIButton>();
			m_CommonTitleLabel = CRenderDef.GetUILabel(m_goCommonParts.transform, "Title/Label");

			m_MenuButton1 = m_goMainMenuWindow.transform.FindChild("Button0").GetComponent<UIButton>();
			m_MenuButton2 = m_goMainMenuWindow.transform.FindChild("Button1").GetComponent<UIButton>();
			m_MenuButton3 = m_goMainMenuWindow.transform.FindChild("Button2").GetComponent<UIButton>();
			m_MenuButton4 = m_goMainMenuWindow.transform.FindChild("Button3").GetComponent<UIButton>();
			m_MenuCloseButton = m_goMainMenuWindow.transform.FindChild("BackButton").GetComponent<UIButton>();
			m_MenuInvisibleCloseButton = m_tPauseMenuRoot.FindChild("Anchor_Right/CloseInvisibleButton").GetComponent<UIButton>();

			// Press and release drive the hold-to-open timer, while the other buttons react to
			// clicks.
			EventDelegate.Add(m_OpenMenuButton.onPress, OnPressOpenMenuButton);
			EventDelegate.Add(m_OpenMenuButton.onRelease, OnReleaseOpenMenuButton);
			EventDelegate.Add(m_MenuCloseButton.onClick, OnPushReturnGameButton);
			EventDelegate.Add(m_MenuInvisibleCloseButton.onClick, OnPushReturnGameButton);
			EventDelegate.Add(m_CommonBackButton.onClick, OnPushBackButton);
			EventDelegate.Add(m_MenuButton1.onClick, OnPushMenuButton1);
			EventDelegate.Add(m_MenuButton2.onClick, OnPushMenuButton2);
			EventDelegate.Add(m_MenuButton3.onClick, OnPushMenuButton3);
			EventDelegate.Add(m_MenuButton4.onClick, OnPushMenuButton4);
		}

		void Start()
		{
			// Sets a placeholder title until OpenWindow writes a real one.
			SetDefaultLabelData();
		}
		#endregion


		#region 更新
		void Update ()
		{
			// The back button closes the pause menu from the main menu, and from any other view it
			// opens the main menu.
			if (CBackButtonProcess.isPush)
			{
				if (m_isOpenRootMenu)
				{
					OnPushReturnGameButton();
				}
				else
				{
					OnPushBackButton();
				}
			}

			if (m_isMenuOnPress)
			{
				m_OpenSpanCount++;

				// The counter goes up once per frame: a press starting in frame n opens the menu
				// in the Update of frame n+2. Releasing earlier resets the count to 0.
				if (m_OpenSpanCount >= 3)
				{
					OnPushOpenMenuButton();
					m_isMenuOnPress = false;
				}
			}
		}
		#endregion

		public void ResetData()
		{
			// Resetting means fully closing the menu, including unpausing.
			OnPushReturnGameButton();
		}

		#region 出力menu

		private void OpenWindow(eWINDOWTYPE openWin)
		{
			// 全部閉める
			m_goMainMenuWindow.SetActive(false);
			m_goCommonParts.SetActive(false);
			m_goOperationWindow.SetActive(false);
			m_goGimmickWindow.SetActive(false);
			m_goMissionWindow.SetActive(false);
			m_goRetireWindow.SetActive(false);
			// Cleared here so that only the MAINMENU case sets it back to true.
			m_isOpenRootMenu = false;

			switch (openWin)
			{
				// ぜんぶとじた
				case eWINDOWTYPE.CLOSE:
				break;

				// メインメニュー出力
				case eWINDOWTYPE.MAINMENU:
				m_goMainMenuWindow.SetActive(true);

				// The title is text 127 formatted with OverScorePoint, cut to an int.
				CRenderDef.GetUILabel(m_goMainMenuWindow.transform, "Title/TextLabel").text = string.Format(TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 127), (int)CMapMan.Instance.OverScorePoint);

				// Runs on every MAINMENU open, so button visibility follows the current battle
				// mode.
				SetGameModeSpecificMenu(CMenuMan.Instance.BattleMode);
				m_isOpenRootMenu = true;
				break;

				// ギミック確認
				case eWINDOWTYPE.GIMMICK:
				m_goGimmickWindow.SetActive(true);
				m_goCommonParts.SetActive(true);
				m_CommonTitleLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 91);

				break;

				// 操作確認
				case eWINDOWTYPE.OPERATION:
				m_goOperationWindow.SetActive(true);
				m_goCommonParts.SetActive(true);
				m_CommonTitleLabel.text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 92);
				break;

				// ミッション確認
				case eWINDOWTYPE.MISSION:
				// The mission view uses the shared CUIMissionListView, not m_goMissionWindow. Its
				// close callback, OnPushBackButton, returns to the main menu.
				CUIMissionListView.Instance.Open(OnPushBackButton);
				CUIMissionListView.Instance.SetMissionData(CQuest.s_ChallengeQuestID);
				SetMissionStatus();
				break;

				// ゲーム終了
				case eWINDOWTYPE.RETIRE:
				m_goRetireWindow.SetActive(true);
				// Shows the retire window and also opens a yes/no dialog whose answer goes to
				// OnPushRetireSelect.
				OpenRetireWindow();
				break;
			}
		}

		private void SetDefaultLabelData()
		{
			m_CommonTitleLabel.text = "Title";  // 未入力の場合はTitleを出力
		}

		private void OpenRetireWindow()
		{
			CUIYesNoOkWindow.Instance.OpenYesNoOnlyButton(OnPushRetireSelect, string.Empty, string.Empty, -200);
		}

		/// <summary>
		/// バトルモードに応じて出るもの出ないものを変える
		/// </summary>
		/// <param name="mode">Mode.</param>
		private void SetGameModeSpecificMenu(eBATTLEMODE mode)
		{
			// WORLD and EVENT hide both the mission and retire buttons. TRAINING shows only
			// retire, with text 129. SINGLE shows both, with text 128, but hides retire while the
			// tutorial state is at most 97. Any other mode leaves the buttons as they were.
			switch (mode)
			{
				case eBATTLEMODE.WORLD:
				case eBATTLEMODE.EVENT:
				m_MenuButton3.gameObject.SetActive(false);
				m_MenuButton4.gameObject.SetActive(false);
				break;

				case eBATTLEMODE.TRAINING:
				m_MenuButton3.gameObject.SetActive(false);
				m_MenuButton4.gameObject.SetActive(true);
				CRenderDef.GetUILabel(m_goRetireWindow.transform, "Text/Label").text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 129);
				break;

				case eBATTLEMODE.SINGLE:
				m_MenuButton3.gameObject.SetActive(true);
				m_MenuButton4.gameObject.SetActive(true);
				CRenderDef.GetUILabel(m_goRetireWindow.transform, "Text/Label").text = TextManager.Instance.GetText(eTEXT.COMMON_WINDOW, 128);
				
				if (CCLConnect.Instance.m_iTutorialState <= 97)
				{
					m_MenuButton4.gameObject.SetActive(false);
				}
				break;
			}
		}

		private void SetMissionStatus()
		{
				bool[] MissionStatus;
				// Six slots match the six rows of CUIMissionListView: indexes 0 to 2 hold main
				// missions and 3 to 5 hold sub missions. Slots not filled stay false.
				MissionStatus = new bool[6];
				
				for (int i = 0; i < CMenuMan.Instance.QuestSetting.m_iMaxMission; i++)
				{
					CMissionSetting Mission = CMenuMan.Instance.QuestSetting.m_peMissions[i];
					MissionStatus[i] = Mission.m_bIsAchieved;
				}
				
				for (int i = 0; i < CMenuMan.Instance.QuestSetting.m_iMaxSubMission; i++)
				{
					CMissionSetting mission = CMenuMan.Instance.QuestSetting.m_peSubMissions[i];
					MissionStatus[i+3] = mission.m_bIsAchieved;
				}
				
				for(int i = 0; i < MissionStatus.Length ; i ++)
				{
					// All six flags are pushed, so rows without a mission show no clear mark.
					CUIMissionListView.Instance.SetClearFlag(i, MissionStatus[i]);
				}
		}

		#region ボタン処理
		public void OnPushBackButton()
		{
			OpenWindow(eWINDOWTYPE.MAINMENU);
		}

		public void OnPushMenuButton1()
		{
			OpenWindow(eWINDOWTYPE.GIMMICK);
		}
		
		public void OnPushMenuButton2()
		{
			OpenWindow(eWINDOWTYPE.OPERATION);
		}
		
		public void OnPushMenuButton3()
		{
			OpenWindow(eWINDOWTYPE.MISSION);
		}
		
		public void OnPushMenuButton4()
		{
			OpenWindow(eWINDOWTYPE.RETIRE);
		}


		/// <summary>
		/// On yes, the menu is closed (and the battle unpaused where that applies) before the
		/// section's ExitBattleWorld is called. On no, the view goes back to the main menu.
		/// </summary>
		public void OnPushRetireSelect(bool isYes)
		{
			if (isYes)
			{	// バトル中断
				OnPushReturnGameButton();
				CMenuMan.Instance.CurrentSect.CallMethod("ExitBattleWorld");
			}
			else
			{
				OnPushBackButton();
			}
		}
		#endregion
		// ポーズメニューを表示する際に呼び出す
		public void OnPushOpenMenuButton()
		{
			// Sets the pause state before building the main menu, so the menu root is active when
			// the window is shown.
			SetPauseMenu(true);
			OpenWindow(eWINDOWTYPE.MAINMENU);
			m_MenuInvisibleCloseButton.gameObject.SetActive(true);
		}

		/// <summary>
		/// OpenMenuを長押し開始された時に呼び出される.
		/// </summary>
		public void OnPressOpenMenuButton()
		{
			// Presses are ignored while the menu is already open, so the hold timer cannot open it
			// a second time.
			if (IsOpenMenu)
			{
				return;
			}
			
			m_isMenuOnPress = true;
		}
		
		
		public void OnReleaseOpenMenuButton()
		{
			m_isMenuOnPress = false;
			m_OpenSpanCount = 0;
		}
		
		// ポーズメニューを閉じる際に呼び出す
		public void OnPushReturnGameButton()
		{
			// Closes any yes/no dialog still open, such as the retire confirmation, so that it
			// does not outlive the menu.
			CUIYesNoOkWindow.Instance.CloseWindow();
			SetPauseMenu(false);
			OpenWindow(eWINDOWTYPE.CLOSE);
			
			m_MenuInvisibleCloseButton.gameObject.SetActive(false);
		}

		public void SetPauseMenu(bool isPause)
		{
			// Pause handling runs only when the state actually changes, so repeated closes do not
			// call BattlePause again, and m_beforePause is overwritten only on a real open.
			if (IsOpenMenu != isPause)
			{	// ポーズメニューのフラグと指定フラグが違えば処理を行う
				IsOpenMenu = isPause;
				
				if (IsOpenMenu)
				{
					// CQuestが途中でUNLOADされているようで、NullReferenceが出力される
					// ソロバトルである場合のみ行う
					if (CMenuMan.Instance.BattleMode == eBATTLEMODE.SINGLE)
					{
						// If the battle was already paused before the menu opened, the battle
						// stays paused after the menu closes.
						m_beforePause = COfflineField.IsPaused();		// ざっくりしたポーズを入れていた場合でも考慮できるようにしてみる
						CQuestMan.Instance.BattlePause(IsOpenMenu);
					}
				}
				else
				{					
					if (CQuestMan.Instance != null && CMenuMan.Instance.BattleMode == eBATTLEMODE.SINGLE)
					{	// 普通にバトルしてたのならそのまま走らせるし、途中で無理やりポーズしてたのならそのまま維持する
						CQuestMan.Instance.BattlePause(m_beforePause);
					}
				}
			}
			
			// The root's visibility is applied on every call, even when the flag did not change.
			m_goMenuWindowRoot.SetActive(isPause);
		}

		#endregion
	}
}
