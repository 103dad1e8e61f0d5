/*
 * Runs the hometown player profile page, which shows either the player's own editable profile or
 * another player's profile reached from a follow list or from search. Initialize calls GetUIParts,
 * SetMode, BuildUI and SetPlayerPage in that order to fill the page. The static SimpleOpen methods
 * instead enable the component, set a mode and rebuild, and SimpleClose hides the page and fires
 * the one-shot OnCloseFunc. Server work (saving the profile word, follow, unfollow, block, follow
 * counts) is started by request calls and finished in Update. Update polls
 * CCLConnect.Instance.IsOnline and uses m_bServerConnect, m_eWaitMode and the follow-check flags
 * to decide which result to apply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Ord.Client.PlayerData;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Reached through the static Instance property and works with a CPlayerPage component on the
	/// same GameObject, which it asks to refetch its parts before most rebuilds.
	/// </summary>
	public class CHomeTown_PlayerPage : MonoBehaviour
	{
		/// <summary>
		/// Not assigned in this class; when true, ViewMainPage and CloseWordWindow leave the shared
		/// troop unit display hidden.
		/// </summary>
		public static bool s_bErrorTroop;
		/// <summary>
		/// Static, so once Initialize sets it false it stays false, and ViewMainPage stops hiding
		/// the Word block for every later use of the page.
		/// </summary>
		private static bool OPTION_HideWord = true;        // 固定文言を非表示にする
		/// <summary>
		/// Not changed here; when true, BuildUI hides the Follow section on the player's own page.
		/// </summary>
		private bool Option_HideFollow = false;
		/// <summary>
		/// The other player's data read by SetPlayerPage in every mode except EDIT; when it is null
		/// that branch only logs.
		/// </summary>
		public static PlayerData.CRivalDetail s_rivalData;
		/// <summary>
		/// When true, the next SetPlayerPage leaves the second-name label and nowNameID untouched;
		/// SetPlayerPage resets it, so it affects a single refresh.
		/// </summary>
		public bool m_bFromAnotherName = false;
		/// <summary>
		/// Update clears it before calling SetPlayerPage, so one request causes one refresh, and
		/// only when no server request is in progress.
		/// </summary>
		public static bool s_bWaitSimpleOpen = false;	// SimpleOpenを待つ

		/// <summary>
		/// Every other part is found by a path under this root; SetPlayerPage and SetMode call
		/// GetUIParts again while it is still null.
		/// </summary>
		private Transform	m_tUIRoot = null;	// ロードされてるUIデータのTransform
		/// <summary>
		/// Shown and wired only on another player's profile; FollowIconReflesh swaps its sprite to
		/// match bFollow and bFollowed.
		/// </summary>
		private UIButton m_cFollowButton = null;                //フォローボタン
		/// <summary>
		/// Optional; when set, follow, unfollow and block actions also update its CRivalFollower so
		/// the list matches the page.
		/// </summary>
		public GameObject followerView = null;					// フォロワーリストの参照
		/// <summary>
		/// Target of follow, unfollow and block requests; copied from s_rivalData.UserID in
		/// SetPlayerPage and 0 until then.
		/// </summary>
		private int m_iUserID = 0;

		/// <summary>
		/// Chooses which buttons BuildUI shows, what SetPlayerPage fills and which actions apply;
		/// WORD_CHANGE lasts only while the word editor is open.
		/// </summary>
		private ePlayerPageMode m_eMode;
		/// <summary>
		/// Tells Update which server reply to act on once no request is in progress; reset to
		/// NO_WAIT after handling.
		/// </summary>
		private eWaitMode m_eWaitMode = eWaitMode.NO_WAIT;
		/// <summary>
		/// Cache filled on first use of Instance.
		/// </summary>
		private static CHomeTown_PlayerPage s_cHometownPlayerPage = null;

		//---------------------------------------ページ-------------------------------

		GameObject MainPage = null;            // メインページ
		GameObject BattleRecord = null;            //戦歴ページ
		GameObject WordWindow = null;            //言葉変更ページ

		//--------------------------------------各ボタン-------------------------------
		public UIButton m_cAnotherNameChangeButton = null;	    //呼び名変更ボタン
		public UIButton m_cFaceIconButton = null;					//フェイスアイコンボタン
		public UIButton m_cFaceIconChangeButton = null;         //フェイスアイコン変更ボタン

		//---------------------------------------Label-------------------------------
		UILabel m_cAnotherNameLabel = null;						//呼び名ラベル

		/// <summary>
		/// Working copy of the profile word: loaded from the main page when the editor opens,
		/// updated by CoSaveName, put back into the input by CoNameDisp and sent by
		/// WordChangeDecide.
		/// </summary>
		string m_sSaveWord;	//保存している文字列
		/// <summary>
		/// m_lWord and m_UIInput are two components on the same WordChange/Word/Sentence object.
		/// </summary>
		UILabel m_lWord = null;	//言葉表示ラベル

		UIInput m_UIInput = null;	//入力フォーム
		/// <summary>
		/// bFollow and bFollowed come from s_rivalData.Relation; bFollow decides whether a
		/// follow-button press sends an unfollow or a follow request.
		/// </summary>
		public bool bFollow = false;
		bool bFollowed = false;
		/// <summary>
		/// Reset in OnEnable so that on the own page Update asks the server for fresh follow counts
		/// each time the component is enabled.
		/// </summary>
		bool bFollowChecked = false;
		/// <summary>
		/// Set only by WordChangeDecide, together with m_bChangeProfileWord; Update clears both on
		/// its next run.
		/// </summary>
		bool m_bServerConnect;		//サーバー通信中  true.処理しない,false.処理する
		bool m_bChangeProfileWord;  //プロフィール言葉変更
		/// <summary>
		/// Set once FollowCheck has been sent; the next Update with no request in progress marks
		/// the check done and copies the counts into the labels.
		/// </summary>
		bool bWaitFollowCheck;

		//---------------------
		//　伝搬用デリゲート　
		//---------------------
		public delegate void Func();
		/// <summary>
		/// Run once by SimpleClose and then set to null, so it must be assigned again for each
		/// opening that needs it.
		/// </summary>
		public static Func OnCloseFunc = null;

		public static CHomeTown_PlayerPage Instance
		{
			get
			{
				if (s_cHometownPlayerPage == null)
				{
					// Looked up by GUI part path on first use; the SimpleOpen methods enable the
					// component before touching Instance.
					s_cHometownPlayerPage = CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>();
				}
				return s_cHometownPlayerPage;
			}
		}

		//---------------------
		//   初期化処理
		//---------------------
		public void Initialize()
		{
			// Clearing the static option lets ViewMainPage show the Word block from now on.
			OPTION_HideWord = false;
			// GetUIParts must run first because SetMode and BuildUI dereference m_tUIRoot and
			// m_cFollowButton.
			GetUIParts();
			SetMode(ePlayerPageMode.EDIT);
			BuildUI();
			OpenUIRoot(true);
			ViewMainPage();

			// 部隊編成UIを非表示にする
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, false);

			// The home button stays hidden on the main page; OpenWordWindow shows it and
			// CloseWordWindow hides it again.
			CMenuMan.Header.HomeButton.SetActive(false);

			// プレイヤーページにデータをセットする
			SetPlayerPage();
		}

		//---------------------
		//   終了処理
		//---------------------
		public void FinalizePlayerPage()
		{
			// Closing goes back to the main page and closes the word window before the root is
			// hidden, so the next opening starts from the main page.
			ViewNewFaceIcon(false);        //フェイスアイコンに"NEW!"の表示取得
			ViewNewAnotherName(false);     //二つ名に"NEW!"の表示取得

			//メインページに戻す
			ViewMainPage();

			//言葉変更ウインドウを閉じる
			CloseWordWindow();

			// 部隊編成UIを非表示にする
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, false);

			//UIを閉じる
			OpenUIRoot(false);

			// UnitAura演出
			m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture/UnitAura")
				.GetComponent<Render.CUnitAura>().m_bMyProfile = false;
			// m_bMyProfile, which SetPlayerPage sets true for the own page, is reset before the
			// aura is closed.
			m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture/UnitAura")
				.GetComponent<Render.CUnitAura>().Close();
		}

		//---------------------
		// UIパーツの取得
		//---------------------
		public void GetUIParts()
		{
			// All later lookups in this method are relative to this child.
			m_tUIRoot = transform.FindChild("UI_Hometown_PlayerPage");

			m_cFollowButton = m_tUIRoot.Find("MainPage/Follow/FollowButton").GetComponent<UIButton>();

			MainPage = m_tUIRoot.FindChild("MainPage").gameObject;     //メインページパーツ
			if (MainPage == null)
			{
				CLogMan.Log("mainPage 取得失敗");
			}

			BattleRecord = m_tUIRoot.FindChild("BattleRecord").gameObject; //戦歴ページパーツ
			if (BattleRecord == null)
			{
				CLogMan.Log("BattleRecord 取得失敗");
			}

			WordWindow = m_tUIRoot.FindChild("WordChange").gameObject; //言葉変更ウインドウ
			if (WordWindow == null)
			{
				CLogMan.Log("WordChange 取得失敗");
			}

			//---------------------------------------各ボタン-------------------------------
			m_cAnotherNameChangeButton = m_tUIRoot.FindChild("MainPage/Profile/SecondName/Change_Button").GetComponent<UIButton>();//呼び名変更ボタン
			//---------------アバター----------
			m_cFaceIconButton = m_tUIRoot.FindChild("MainPage/Profile/FaceIcon").GetComponent<UIButton>();//変更ボタン
			m_cFaceIconChangeButton = m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Change_Button").GetComponent<UIButton>();//変更ボタン

			//---------------------------------------Label-------------------------------
			//---------------呼び名---------------
			m_cAnotherNameLabel = m_tUIRoot.FindChild("MainPage/Profile/SecondName/Name").GetComponent<UILabel>();

			//―――――――――――自己紹介変更ウインドウ――――――――-
			m_lWord = m_tUIRoot.FindChild("WordChange/Word/Sentence").GetComponent<UILabel>();
			// The label and the input share one object, so m_lWord.text shows what is being typed.
			m_UIInput = m_tUIRoot.FindChild("WordChange/Word/Sentence").GetComponent<UIInput>();//文字制限を設定する

			// The handler is bound by method name, so renaming SaveName breaks it; the Contains
			// check stops repeated GetUIParts calls from adding it twice.
			EventDelegate onChange = new EventDelegate(this, "SaveName");
			if (!m_UIInput.onChange.Contains(onChange))
			{
				m_UIInput.onChange.Add(onChange);
			}
		}

		/// <summary>
		/// Forces Update to run a new follow check on the own page.
		/// </summary>
		void OnEnable()
		{
			// フォローチェックフラグを初期化
			bFollowChecked = false;
		}

		void OnDisable()
		{
			// 部隊編成UIを非表示
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, false);
		}

		//---------------------
		//  スタートメソッド
		//---------------------
		void Start()
		{
		}

		//-------------------
		//　更新
		//--------------------
		void Update()
		{
			//通信中
			if (m_bServerConnect)
			{
				// Finishes a profile-word save on the next frame without waiting for any server
				// reply, copying the editor text into the main-page sentence.
				if (m_bChangeProfileWord)
				{
					//通信を終了する
					m_bServerConnect = false;
					//変更を終了する
					m_bChangeProfileWord = false;
					//文字を保存する
					m_sSaveWord = m_lWord.text;
					//プロフィール画面に文字を反映させる
					m_tUIRoot.FindChild("MainPage/Word/Sentence").GetComponent<UILabel>().text = m_sSaveWord;
				}
				// While a save is pending, nothing else in Update runs, including word-editor
				// touch handling.
				return;
			}
			//通信してない
			else
			{
				// IsOnline true is treated as a request in progress, so all reply handling below
				// waits until it becomes false.
				if (CCLConnect.Instance.IsOnline == false)
				{
					//簡易表示待ちならページを更新する
					if (s_bWaitSimpleOpen)
					{
						// Cleared before SetPlayerPage so the page refreshes once.
						s_bWaitSimpleOpen = false;
						SetPlayerPage();
					}

					//ブラック成功
					if (m_eWaitMode == eWaitMode.WAIT_BLACK)
					{
						m_eWaitMode = eWaitMode.NO_WAIT;
						// A finished block request closes the page.
						SimpleClose();
					}

					//フォロー成功
					if (m_eWaitMode == eWaitMode.WAIT_FOLLOW)
					{
						if (CCLConnect.Listener2.RivalResult == eRESULT_RIVAL.LIMIT_FOLLOW)
						{
							// Text 27 is the same warning OnClickFollowButton shows when the local
							// follow count has reached the rank limit.
							string msg = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 27);
							CUIYesNoOkWindow.Instance.OpenOk(msg);
						}

						FollowIconReflesh();
						m_eWaitMode = eWaitMode.NO_WAIT;
					}

					// フォロー状態チェック
					if (m_eMode == ePlayerPageMode.EDIT && (CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x20000) == 0)
					{
						// This block runs only on the own page while bit 0x20000 of
						// function_disable_status is clear, the same bit BuildUI tests to hide the
						// Follow section.
						if( bWaitFollowCheck )
						{
							bFollowChecked = true;
							bWaitFollowCheck = false;

							// フォロー数更新
							m_tUIRoot.FindChild("MainPage/Follow/FollowLabel/FollowNum").GetComponent<UILabel>().text = CCLConnect.Listener.FollowCount.ToString();
							m_tUIRoot.FindChild("MainPage/Follow/FollowerLabel/FollowerNum").GetComponent<UILabel>().text = CCLConnect.Listener.FollowerCount.ToString();
						}

						if (bFollowChecked == false)
						{
							if (CCLConnect.Instance.IsOnline == false)
							{
								// フォローチェックを行う
								CCLConnect.Instance.FollowCheck(ePlayerPageMode.EDIT);
								// Update returns each frame until the check completes, so nothing
								// later in Update runs in EDIT mode meanwhile.
								bWaitFollowCheck = true;
							}

							// チェックが終わるまで処理しない
							return;
						}
					}
				}
			}

			// In WORD_CHANGE the EDIT-only follow block above cannot return early, so touch
			// handling here always runs.
			if (m_eMode == ePlayerPageMode.WORD_CHANGE)
			{
				if (CInputMan.Instance.IsJustPush(0))
				{
					// Started by name, so renaming CoNameDisp breaks the call.
					StartCoroutine("CoNameDisp");			//文字を1フレーム後に表示する
				}
			}
		}

		//UIのOn/Off
		private void OpenUIRoot(bool bOpen)
		{
			m_tUIRoot.gameObject.SetActive(bOpen);	// 親ゲームオブジェクトを開く
		}

		/// <summary>
		/// 二つ名の横に表示するNewICon
		/// </summary>
		/// <param name="bView"></param>
		public void ViewNewAnotherName(bool bView)
		{
			m_tUIRoot.FindChild("MainPage/Profile/SecondName/New").gameObject.SetActive(bView);
		}

		//アバターの横に表示するアイコン
		public void ViewNewFaceIcon(bool bView)
		{
			m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/New").gameObject.SetActive(bView);
		}

		public void ViewAnotherName(string name)
		{
			//呼び名ラベルに文字を表示させる
			m_cAnotherNameLabel.text = name;
		}

		/// <summary>
		/// フォローリストから呼び出し
		/// </summary>
		public static void SimpleOpenFollow()
		{
			// このコンポーネント自身が非アクティブなので有効にしないとInstance取得でNullになる
			CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().enabled = true;

			// フォローリスト表示のため、モードを変更して再構築
			CHomeTown_PlayerPage.Instance.SetMode(ePlayerPageMode.FOLLOWS);
			// SetMode must come first because BuildUI branches on m_eMode; FOLLOWS also makes the
			// back button call SimpleClose.
			CHomeTown_PlayerPage.Instance.BuildUI();
		}

		/// <summary>
		/// 検索経由で呼び出し
		/// </summary>
		public static void SimpleOpenSearch()
		{
			// このコンポーネント自身が非アクティブなので有効にしないとInstance取得でNullになる
			CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().enabled = true;

			// 検索表示のため、モードを変更して再構築
			CHomeTown_PlayerPage.Instance.SetMode(ePlayerPageMode.SEARCH);
			// SetMode wires the back button only for FOLLOWS and FOLLOWER, so in SEARCH it keeps
			// its current handler.
			CHomeTown_PlayerPage.Instance.BuildUI();
		}

		public static void SimpleClose()
		{
			// CPlayerPage refetches its parts before its own SimpleClose runs.
			CPlayerPage script = CHomeTown_PlayerPage.Instance.GetComponent<CPlayerPage>();
			script.GetUIParts();
			script.SimpleClose();
			CLogMan.Log("CHometown_PlayerPage:SimpleClose");
			// Invoked once and cleared, so a later close does not repeat it.
			if (OnCloseFunc != null)
			{
				OnCloseFunc();
				OnCloseFunc = null;
			}

			// 部隊編成UIを非表示にする
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, false);

			//プレイヤーページ消し
			Instance.enabled = false;
			// Instance stays cached after this, and the SimpleOpen methods enable the component
			// again before reuse.
			Instance.gameObject.SetActive(false);
		}

		//UIを開く
		private void BuildUI()
		{
			// CPlayerPage parts are refreshed on every rebuild because both modes use them.
			CPlayerPage script = this.GetComponent<CPlayerPage>();
			script.GetUIParts();

			//---------------------------------------------
			//  自プロフィールの表示設定
			//---------------------------------------------
			if (m_eMode == ePlayerPageMode.EDIT)
			{
				//----------------- フォローボタンを起動しない-------------------
				m_cFollowButton.gameObject.SetActive(false);
				m_tUIRoot.Find("MainPage/Follow/BlockButton").gameObject.SetActive(false);
				m_tUIRoot.FindChild("MainPage/Word/Change_Button").gameObject.SetActive(true);
				m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Change_Button").gameObject.SetActive(true);
				m_tUIRoot.FindChild("MainPage/Profile/SecondName/Change_Button").gameObject.SetActive(true);
				m_tUIRoot.FindChild("MainPage/BattleRecordButton").gameObject.SetActive(true);

				// EventDelegate.Set replaces the click list, so repeated BuildUI calls do not
				// stack handlers.
				EventDelegate.Set(
					m_tUIRoot.FindChild("MainPage/Word/Change_Button")	// 陰口変更ボタン
						.GetComponent<UIButton>().onClick,
					this.OpenWordWindow );										// 陰口変更ボタンは変更ウィンドウのみ

				EventDelegate.Set(
					m_tUIRoot.FindChild("WordChange/BackButton")		// 陰口変更内の戻るボタン
						.GetComponent<UIButton>().onClick,
					this.WordChangeBack );										// 陰口変更戻るは少し動作あり

				EventDelegate.Set(
					m_tUIRoot.FindChild("WordChange/DecisionButton")	// 陰口変更内の決定ボタン
						.GetComponent<UIButton>().onClick,
					this.WordChangeDecide );										// 陰口変更決定は少し動作あり

				// 隠密中ならフォロー表示を隠す
				if (Option_HideFollow || (CCLConnect.Listener.ChallengeInfo.function_disable_status & 0x20000) != 0)
				{
					// Hidden when the option is on or bit 0x20000 is set; otherwise the Follow
					// section keeps its current visibility.
					ViewFollow(false);
				}
			}
			//------------------------------------------
			// 下記はフレンドのプロフィールの場合
			//------------------------------------------
			else
			{
				//----------------- フォローボタンを起動する-------------------
				m_cFollowButton.gameObject.SetActive(true);
				// The block button is hidden in both branches.
				m_tUIRoot.Find("MainPage/Follow/BlockButton").gameObject.SetActive(false);
				EventDelegate.Set(m_cFollowButton.onClick, OnClickFollowButton);	// フォローボタンとして機能させる

				m_tUIRoot.FindChild("MainPage/Word/Change_Button").gameObject.SetActive(false);
				m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Change_Button").gameObject.SetActive(false);
				m_tUIRoot.FindChild("MainPage/Profile/SecondName/Change_Button").gameObject.SetActive(false);

				// Removing the edit handlers, as well as hiding the buttons, undoes the EDIT
				// wiring when the same component is rebuilt for another player.
				EventDelegate.Remove(
					m_tUIRoot.FindChild("MainPage/Word/Change_Button")	// 陰口変更ボタン
						.GetComponent<UIButton>().onClick,
					this.OpenWordWindow );										// 陰口変更ボタンは変更ウィンドウのみ

				EventDelegate.Remove(
					m_tUIRoot.FindChild("WordChange/BackButton")		// 陰口変更内の戻るボタン
						.GetComponent<UIButton>().onClick,
					this.WordChangeBack );										// 陰口変更戻るは少し動作あり

				EventDelegate.Remove(
					m_tUIRoot.FindChild("WordChange/DecisionButton")	// 陰口変更内の決定ボタン
						.GetComponent<UIButton>().onClick,
					this.WordChangeDecide );										// 陰口変更決定は少し動作あり


				//-------------フォロー状態の表示非表示-----------------
				ViewFollow(true);
			}

			//-------------共通---------------
			//戦歴ボタンを押したときの処理
			EventDelegate.Set(
			m_tUIRoot.FindChild("MainPage/BattleRecordButton")	// 戦歴ボタン
						.GetComponent<UIButton>().onClick,
					this.ViewBattleRecord);	// 戦歴ページを表示

			//戦歴ページから戻る時の処理
			EventDelegate.Set(
			m_tUIRoot.FindChild("BattleRecord/BackButton")		// 戦歴ページの戻るボタン
						.GetComponent<UIButton>().onClick,
					this.OnClickBattleRecordBackButton);										// メインページに戻る



		}

		//フォローを表示する
		private void ViewFollow(bool b)
		{
			m_tUIRoot.FindChild("MainPage/Follow").gameObject.SetActive(b);
		}

		private void OnClickBattleRecordBackButton()
		{
			//メインページを開く
			ViewMainPage();

			//SE演出：決定キャンセル
			CSoundMan.Play("SE_c_0003");	// キャンセル
		}

		//------------------------------
		// メインページの表示
		//------------------------------
		public void ViewMainPage()
		{
			// Fallback lookups used only when GetUIParts has not filled these fields.
			if (MainPage == null)
			{
				MainPage = transform.Find("MainPage").gameObject;
			}
			MainPage.SetActive(true);
			if (BattleRecord == null)
			{
				BattleRecord = transform.Find("BattleRecord").gameObject;
			}
			BattleRecord.SetActive(false);

			// エラーがなければ編成UIを表示
			if (!s_bErrorTroop)
			{
				// The troop display is placed at (0, -105, 0) here, in CloseWordWindow and in
				// SetPlayerPage, so the three stay in step.
				Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(true, false);
			}
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.SetPosition(new Vector3(0.0f, -105.0f, 0.0f));

			CMenuMan.Header.HelpButton.SetActive(true);

			// True only until Initialize first runs.
			if (OPTION_HideWord)
			{
				// 固定文言を非表示にしておく
				MainPage.transform.FindChild("Word").gameObject.SetActive(false);
			}
		}

		//パーツの表示非表示を切り替え
		void ViewBattleRecord()
		{
			//プロフィールを非表示にする
			MainPage.SetActive(false);
			//戦歴を表示する
			BattleRecord.SetActive(true);

			// 部隊編成UIは非表示にする
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, false);

			// HELPボタンは非表示
			CMenuMan.Header.HelpButton.SetActive(false);

			//SE再生:四角押し
			CSoundMan.Play("SE_c_0002");	// 押す
		}

		//言葉変更ウインドウを開く
		void OpenWordWindow()
		{
			// Ignored while a profile-word save is still pending.
			if (m_bServerConnect == true)
				return;

			//保存している文字列を取得
			m_sSaveWord = m_tUIRoot.FindChild("MainPage/Word/Sentence").GetComponent<UILabel>().text;
			// The editor starts from the sentence on the main page, not from any earlier unsaved
			// edit.
			m_lWord.text = m_sSaveWord;

			m_UIInput.value = m_sSaveWord;	//文字を入力フォーム上に表示

			//メインページを非表示にする
			MainPage.SetActive(false);
			//言葉変更ウインドウを表示する
			WordWindow.SetActive(true);

			//モードをワードチェンジ状態にする
			m_eMode = ePlayerPageMode.WORD_CHANGE;

			// 部隊編成UIは非表示にする
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(false, false);

			// HELPボタンは非表示
			CMenuMan.Header.HelpButton.SetActive(false);

			// Shown only while the editor is open; CloseWordWindow hides it again.
			CMenuMan.Header.HomeButton.SetActive(true);

			//SE再生:四角押し
			CSoundMan.Play("SE_c_0002");	// 押す
		}

		/// <summary>
		/// Always returns to EDIT, the only mode from which OpenWordWindow can be reached.
		/// </summary>
		public void CloseWordWindow()
		{
			//メインページを表示にする
			MainPage.SetActive(true);
			//モードを編集に戻す
			m_eMode = ePlayerPageMode.EDIT;
			//言葉変更ウインドウを閉じる
			WordWindow.SetActive(false);
			// エラーがなければ編成UIを表示
			if (!s_bErrorTroop)
			{
				Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.Display(true, false);
			}
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.SetPosition(new Vector3(0.0f, -105.0f, 0.0f));

			CMenuMan.Header.HelpButton.SetActive(true);

			CMenuMan.Header.HomeButton.SetActive(false);
		}

		/// <summary>
		/// Discards the edit: the main-page sentence is untouched and the next OpenWordWindow
		/// reloads from it.
		/// </summary>
		void WordChangeBack()
		{
			//メインページを開く
			CloseWordWindow();

			//SE演出：決定キャンセル
			CSoundMan.Play("SE_c_0003");	// キャンセル
		}

		//陰口変更ウインドウにて、決定ボタンを押すと、その陰口をプロフィールページに反映させる
		void WordChangeDecide()
		{
			//サーバー通信中
			if (m_bServerConnect == true)
				return;

			//----------------------------
			// 禁止ワード、禁止文字チェック
			//----------------------------
			// 禁止文字、禁止ワード設定
			CUserCharacterLimit.InitHashSet();

			// 陰口にある絵文字を削除する
			string resultWord = string.Empty;
			// The trimmed copy is used only for the check; ConnectSetProfileWord receives
			// m_sSaveWord itself.
			resultWord = CUserCharacterLimit.EmojiTrim(m_sSaveWord);

			// 陰口に禁止ワードが含まれるか調べる
			bool isWordOK = false;
			// As used here, true means a disallowed word or character was found.
			isWordOK = CUserCharacterLimit.CheckNGWordChats(resultWord);

			// 使用不可文字使用時のメッセージ
			if (isWordOK == true)
			{
				string msg = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 11);
				CUIYesNoOkWindow.Instance.OpenOk(msg);
				// On rejection the editor stays open and no flags are set.
				return;
			}

			// サーバーへプレイヤーの陰口を送る
			CCLConnect.Instance.ConnectSetProfileWord( m_sSaveWord );

			//サーバーと通信中
			m_bServerConnect = true;
			//変更中
			m_bChangeProfileWord = true;

			//言葉変更ウインドウを閉じる
			CloseWordWindow();
			// SE演出：決定
			CSoundMan.Play("SE_c_0002");	// 決定
		}

		//文字を1フレーム後に表示させる
		IEnumerator CoNameDisp()
		{
			// The input is disabled for one frame while the label shows the saved word, then the
			// value goes back into the input and the input is enabled again.
			m_UIInput.enabled = false;			//入力フォームを無効にする

			m_lWord.text = m_sSaveWord;			//保存している文字を表示させる
            yield return 0;						//1フレーム待機

			m_UIInput.value = m_sSaveWord;		//文字を入力フォーム上に表示
			m_UIInput.enabled = true;			//フォームを有効に戻す
		}

		// 半角かどうか調べる
		bool IsHalf(char c)
		{
			//半角英数字、半角カナ等のいずれかにあたらないかぎりは全角
			if ((c >= '\u0000' && c < '\u0081') ||  // 半角英数字
				c == '\uf8f0' ||
				(c >= '\uff61' && c < '\uffa0') || // 半角カナ
				(c >= '\uf8f1' && c < '\uf8f4'))
			{
				// True for code points below U+0081, for U+F8F0 to U+F8F3 and for U+FF61 to
				// U+FF9F; for example 'A' and U+FF71 count as half width and 'あ' does not.
				return true;
			}
			return false;
		}

		// 文字列のバイト数を取得
		int GetByteCount(string self)
		{
			// Counts 1 per half-width character and 2 for any other, so "abあ" gives 1 + 1 + 2 = 4.
			int len = 0;
			for (int i = 0; i < self.Length; i++)
			{
				if (IsHalf(self[i]))
				{
					len++;
				}
				else
				{
					len += 2;
				}
			}
			return len;
		}

		string SubstringInByte(string self, int byteCount)
		{
			string result = "";
			int alreadyByte = 0;
			for (int i = 0; i < self.Length; i++)
			{
				char c = self[i];
				if (IsHalf(c))
				{
					alreadyByte += 1;
				}
				else
				{
					alreadyByte += 2;
				}
				// Stops before the character that would pass the limit: for "aあb" with 2, 'a'
				// makes 1, 'あ' would make 3, so "a" is returned.
				if (byteCount < alreadyByte)
				{
					break;
				}
				result += c;
			}
			return result;
		}

		//文字列をByte単位で検査しながら切り出していく
		string SafeSubstringInByte(string self, int byteCount)
		{
			// Returns the input unchanged when it fits: "abc" has 3, so a limit of 3 gives "abc"
			// back and a limit of 2 gives "ab".
			return byteCount < GetByteCount(self) ? SubstringInByte(self, byteCount) : self;
		}

		/// <summary>
		/// 文字を保存する
		/// </summary>
		public void SaveName()
		{
			// Called through the input's onChange by method name; the work runs in CoSaveName.
			StartCoroutine("CoSaveName");
		}

		/// <summary>
		/// 文字を保存する
		/// </summary>
		/// <returns></returns>
		IEnumerator CoSaveName()
		{
			// Waits one frame before reading m_lWord.text.
			yield return 0;

			// With the touch-screen keyboard hidden the change is not stored and m_sSaveWord keeps
			// its previous value.
			if (TouchScreenKeyboard.visible == false)
			{
				yield break;
			}
			// Together with the empty-text check below, the net effect is that m_sSaveWord becomes
			// m_lWord.text, including an empty string, whenever the keyboard is visible.
			if ( m_lWord.text.Length != 0 ||
				 (m_lWord.text.Length == 0 && m_sSaveWord.Length == 1))
			{
				//入力フォームで実際に表示されている文字を保存する
				m_sSaveWord = m_lWord.text;
			}

			// 文字を全部消して決定確定する処理
			if (m_lWord.text.Length == 0)
			{
				m_sSaveWord = string.Empty;
			}
		}

		/// <summary>
		/// プレイヤーページに数値を更新する
		/// </summary>
		void SetPlayerPage()
		{
			// 初期化に失敗していたら初期化し直す
			if (m_tUIRoot == null)
			{
				// Lets SetPlayerPage work even if it runs before Initialize.
				GetUIParts();
			}

			CPlayerPage script = this.GetComponent<CPlayerPage>();
			script.GetUIParts();

			//----------------------------------
			// 編成情報の表示位置
			//----------------------------------
			Ord.Client.Render.UI.SharePanel.CTroopsUnitDisp.Instance.SetPosition( new Vector3( 0.0f, -105.0f, 0.0f ) );

			//---------------------EDITのみ-------------------
			if (m_eMode == ePlayerPageMode.EDIT)
			{
				// ----------------- プロフィール -------------------
				// 自分のプロフィールページデータを取得し画面に反映させる
				CProfileDetail	cPlayerData = new CProfileDetail();
				// The own profile is built from CCLConnect.Listener.PlayerData held by the
				// listener, not from s_rivalData.
				cPlayerData.SetPacket( CCLConnect.Listener.PlayerData );

				//呼び名IDからテキスト取得
				if (m_bFromAnotherName == false)
				{
					//二つ名を取得する
					string name = TextManager.Instance.GetText(eTEXT.PLAYER_NAME_TITLE, cPlayerData.NickName);

					//呼び名IDを取得
					CMenuMan.Instance.GetGUIParts( "MenuPanel/AnotherName" ).GetComponent<CCollectionAnotherName>().nowNameID = cPlayerData.NickName;

					// 二つ名を表示
					m_tUIRoot.FindChild("MainPage/Profile/SecondName/Name").GetComponent<UILabel>().text = name;
				}
				// Reset after one use, whether or not the name was skipped.
				m_bFromAnotherName = false;

				// プレイヤー名
				m_tUIRoot.FindChild("MainPage/Profile/Name/Name").GetComponent<UILabel>().text = cPlayerData.PlayerName;

				// プレイヤー階級
				m_tUIRoot.FindChild("MainPage/Profile/RankIcon/Rank").GetComponent<UILabel>().text = cPlayerData.GodLevel.ToString();

				// 攻撃力
				m_tUIRoot.FindChild("MainPage/Profile/Average/BP").GetComponent<UILabel>().text =
					CCLConnect.Instance.ScoreData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, (int) eREFERCONST_USER.POWER ).ToString();


				// ---------------------------- 階級/ランクアイコンの設定 ---------------------------
				MGodLevelMasterData cGodLevelData;
				MGodLevelMaster.Instance.TryGetMasterData(cPlayerData.GodLevel, out cGodLevelData);

				// 階級の文字列/アイコン
				m_tUIRoot.FindChild("MainPage/Profile/RankIcon/Icon").GetComponent<UISprite>().spriteName = cGodLevelData.God_level_icon;
				// Replaces the numeric GodLevel written just above with the GOD_LEVEL text for the
				// master entry's ID.
				m_tUIRoot.FindChild("MainPage/Profile/RankIcon/Rank").GetComponent<UILabel>().text = TextManager.Instance.GetText(eTEXT.GOD_LEVEL, cGodLevelData.ID);

				// 表示更新したため、ランクもそれにそって更新する
				script.UpdateGodRankIcon(cGodLevelData.ID);
				// -----------------------　階級/ランクアイコンの設定　終了 -----------------------------


				// フォロー人数、フォロワー人数をまだ取得していないのでとりあえず空
				m_tUIRoot.FindChild("MainPage/Follow/FollowLabel/FollowNum").GetComponent<UILabel>().text = string.Empty;
				// Left blank until Update's follow check copies FollowCount and FollowerCount in.
				m_tUIRoot.FindChild("MainPage/Follow/FollowerLabel/FollowerNum").GetComponent<UILabel>().text = string.Empty;

				// 自分のプレイヤーIDを表示する
				m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Event_ID").GetComponent<UILabel>().text =
					"ID:" + CCLConnect.Instance.LoginPlayerID;

				//陰口を表示させる
				m_tUIRoot.FindChild("MainPage/Word/Sentence").GetComponent<UILabel>().text = cPlayerData.Message;

				//アバターを取得してプロフィールページに更新させる
				UpdateFaceIcon();

				// UnitAura演出
				m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture/UnitAura")
					.GetComponent<Ord.Client.Render.CUnitAura>().m_bMyProfile = true;
				// The aura is marked as the own profile before OnEnableAction runs.
				m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture/UnitAura")
					.GetComponent<Ord.Client.Render.CUnitAura>().OnEnableAction();
			}
			//---------------------フレンドのみ-------------------
			else

			{
				
				// --------------------- プロフィール -------------------------
				//フレンド情報から、ユーザーデータを取得する
				if (null != s_rivalData)
				{
					//----------------- -非公開状態-----------------
					if (s_rivalData.Relation == eRivalStatus.REGIST_BLIND_FOLLOW)
					{
						//ページを閉じる
						SimpleClose();

						//メッセージを表示する
						string msg = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 25);
						CUIYesNoOkWindow.Instance.OpenOk(msg);
						// A blind-follow relation closes the page and shows warning 25, returning
						// before any rival data is applied.
						return;
					}

					//----------------オーラ取得----------------
					m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture/UnitAura")
						.GetComponent<Ord.Client.Render.CUnitAura>().m_bMyProfile = false;
					// The aura is marked as someone else's before opening it with the rival's aura
					// value and -1.
					m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture/UnitAura")
						.GetComponent<Ord.Client.Render.CUnitAura>().Open(s_rivalData.Aura, -1);

					//プロフィールの形を作る
					OpenUIRoot( true );
					// CPlayerPage is initialized before the rival data is set.
					script.Initialize();
					script.SetRivalData(s_rivalData);

					//変更後status状態を取得する
					switch (s_rivalData.Relation)
					{
						//フォロー
						case eRivalStatus.FOLLOW:
							// FOLLOW sets only bFollow, FOLLOWER only bFollowed, MUTUALLY both and
							// NONE neither; other values leave both flags as they were.
							bFollow = true;
							bFollowed = false;
							break;
						//フォロワー
						case eRivalStatus.FOLLOWER:
							bFollow = false;
							bFollowed = true;
							break;
						//相互フォロー
						case eRivalStatus.MUTUALLY:
							bFollow = true;
							bFollowed = true;
							break;
						//通常
						case eRivalStatus.NONE:
							bFollow = false;
							bFollowed = false;
							break;
						//非公開フォロー
						case eRivalStatus.REGIST_BLIND_FOLLOW:
							break;
						default:
							break;
					}

					//クリックしたときの処理を設定する
					EventDelegate.Set(m_cFollowButton.onClick, OnClickFollowButton);

					// The ID used by later follow and block requests comes from this rival.
					m_iUserID = s_rivalData.UserID;
				}
				else
				{
					// ユーザー情報が取得できていないのはおかしい状態
					CLogMan.Log("ここにはこないはず");
					CLogMan.Log("!!!ERROR!!! s_rivalData はnull");
				}
			}

			// The battle-record counts are filled only for the own page, each from ScoreData's
			// COUNT_ALL_SUM category into rows MiddleName through MiddleName 9.
			if (m_eMode == ePlayerPageMode.EDIT)
			{
				//---------------- CH&BOSS　クリア-------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
						(int)Ord.Common.Enum.eREFERCONST_USER.BATTLE_STATUS_CH_CLEAR).ToString();


				//---------------- 陣 クリア-------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 2/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
						(int)Ord.Common.Enum.eREFERCONST_USER.IKUSA).ToString();
				//---------------------　演習場-------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 3/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
						(int)Ord.Common.Enum.eREFERCONST_ENSHUJO.CLEAR).ToString();


				//----------------------武勲獲得数------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 4/Count").GetComponent<UILabel>().text =
					CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, (int)Ord.Common.Enum.eREFERCONST_USER.EXCHANGE_ABILITY).ToString();


				//------------収容所 クリア-------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 5/Count").GetComponent<UILabel>().text =
					CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM, (int)Ord.Common.Enum.eREFERCONST_CHRONICLE.TOWER_CLEAR).ToString();


				//------------- 地獄の報酬 クリア-------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 6/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
						(int)Ord.Common.Enum.eREFERCONST_USER.MISSION_CLEAR).ToString();


				//--------------武侠レース 獲得数----------------------
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 7/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
					Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
					(int)Ord.Common.Enum.eREFERCONST_USER.ANGEL_RACE).ToString();


				//飛竜飯店 獲得数
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 8/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
					Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
					(int)Ord.Common.Enum.eREFERCONST_USER.UNICORN_LINE_ATTACK_WIN).ToString();


				//フォワードライン獲得数
				m_tUIRoot.FindChild("BattleRecord/Profile/MiddleName 9/Count")
					.GetComponent<UILabel>().text = CCLConnect.Instance.ScoreData.GetScore(
						Ord.Common.Enum.eREFER_CATEGORY.COUNT_ALL_SUM,
						(int)Ord.Common.Enum.eREFERCONST_USER.UNICORN_LINE_DEFENCE_WIN).ToString();

			}

		}

		//アバターを更新する
		public void UpdateFaceIcon()
		{
			// 初期化に失敗していたら何もしない
			if (m_tUIRoot == null)
			{
				// Skips the update when GetUIParts has not run.
				return;
			}

			//メニューのアバターテクスチャを参照し、プロフィールページのテクスチャを更新させる。
			m_tUIRoot.FindChild("MainPage/Profile/FaceIcon/Texture").GetComponent<UITexture>().mainTexture =
				CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_Hometown_head/FaceIcon/Texture").GetComponent<UITexture>().mainTexture;

			CProfileDetail PlayerData = new CProfileDetail();
			PlayerData.SetPacket( CCLConnect.Listener.PlayerData );
		}

		//------------------------------------------
		//モード切り替え管理
		//-------------------------------------------
		public ePlayerPageMode GetMode()
		{
			// Returns WORD_CHANGE while the editor is open, not EDIT.
			return m_eMode;
		}

		public void SetMode(ePlayerPageMode mode)
		{
			// 初期化に失敗していたら初期化し直す
			if (m_tUIRoot == null)
			{
				// Makes sure the BackButton lookups below have a root.
				GetUIParts();
			}

			m_eMode = mode;

			switch (m_eMode)
			{
				// Both follow-list modes close the page from the back button.
				case ePlayerPageMode.FOLLOWS:
				case ePlayerPageMode.FOLLOWER:

					//戻るボタンをクリックしたらページを閉じる
					EventDelegate.Set(
					m_tUIRoot.FindChild("BackButton").GetComponent<UIButton>().onClick,
					SimpleClose);
					break;

				// On the own page the back button is hidden, not rewired.
				case ePlayerPageMode.EDIT:
					if (m_tUIRoot == null)
					{
					}
					else
					{
						//EDITモードの時は戻るボタンは表示しない
						m_tUIRoot.FindChild("BackButton").gameObject.SetActive(false);
						break;
					}
					break;
			}
		}

		//フォローボタンを押した時の挙動
		void OnClickFollowButton()
		{
			// サーバー通信中は処理をはじく
			if (CCLConnect.Instance.IsOnline == true)
			{
				// Presses are ignored while a request is in progress.
				return;
			}
			//SE演出決定音
			CSoundMan.Play("SE_c_0002");	// 決定

			if (bFollow)
			{
				// WAIT_FOLLOW makes Update refresh the icon after the reply.
				m_eWaitMode = eWaitMode.WAIT_FOLLOW;
				// フォロー解除通信
				CCLConnect.Instance.UnFollowRequest(m_iUserID);

				//フォローリスト開いたときのフォローの反映
				if(followerView != null)
				{
					followerView.GetComponent<CRivalFollower>().SetFollow(false);
				}
			}
			else
			{
				// プレイヤーの階級を取得
				CProfileDetail PlayerData = new CProfileDetail();
				PlayerData.SetPacket(CCLConnect.Listener.PlayerData);
				int godLv = PlayerData.GodLevel;
				// 神武レベルマスターからデータを取得
				MGodLevelMasterData GodLevelData;
				MGodLevelMaster.Instance.TryGetMasterData(godLv, out GodLevelData);
				// 神武レベルマスターから上限値を取得
				int maxHokan = GodLevelData.Rivall_add; // 承認上限値

				// メニューページの承認人数取得
				int followNum = CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().GetFollowNum();

				// For example, with a rank limit of 30 and 30 follows the warning shows and no
				// request is sent.
				if (followNum >= maxHokan)
				{
					string msg = TextManager.Instance.GetText(eTEXT.WARRING_MESSAGE, 27);
					CUIYesNoOkWindow.Instance.OpenOk(msg);
				}
				else
				{
					m_eWaitMode = eWaitMode.WAIT_FOLLOW;
					// フォロー通信
					CCLConnect.Instance.FollowRequest(m_iUserID);

					//フォローリスト開いたときのフォローの反映
					if (followerView != null)
					{
						followerView.GetComponent<CRivalFollower>().SetFollow(true);
					}
				}

			}
			// Runs on every path past the in-progress check, including the limit case.
			if (followerView != null)
			{
				//フォローリスト開いたときのボタンアイコン反映
				followerView.GetComponent<CRivalFollower>().RefleshFollowIcon();
			}
		}

		void OnClickBlackButton()
		{
			// サーバー通信中は処理をはじく
			if (CCLConnect.Instance.IsOnline == true)
			{
				return;
			}
			//SE演出決定音
			CSoundMan.Play("SE_c_0002");	// 決定

			TryBlackRequest(true);
		}

		private void TryBlackRequest(bool bBlack)
		{
			// A false argument sends nothing.
			if (bBlack == false)
			{
				return;
			}

			switch (m_eMode)
			{
				// プロフィール編集ページ（自分）
				case ePlayerPageMode.EDIT:
					// No request is sent on the own page.
					break;
				// フォロワー
				case ePlayerPageMode.FOLLOWER:
					if (followerView != null)
					{
						//フォローリスト開いたときのブラック状態反映
						followerView.GetComponent<CRivalFollower>().SetBlackMode(true);
					}
					// WAIT_BLACK makes Update close the page once the reply arrives; FOLLOWER and
					// FOLLOWS also mark the follower view, SEARCH only sends.
					m_eWaitMode = eWaitMode.WAIT_BLACK;
					CCLConnect.Instance.BlackRequest( m_iUserID );
					break;
				case ePlayerPageMode.FOLLOWS:
					if (followerView != null)
					{
						//フォローリスト開いたときのブラック状態反映
						followerView.GetComponent<CRivalFollower>().SetBlackMode(true);
					}
					m_eWaitMode = eWaitMode.WAIT_BLACK;
					CCLConnect.Instance.BlackRequest( m_iUserID );
					break;
				case ePlayerPageMode.SEARCH:
					m_eWaitMode = eWaitMode.WAIT_BLACK;
					CCLConnect.Instance.BlackRequest( m_iUserID );
					break;
				default:
				case ePlayerPageMode.UNKNOWN:
					break;
			}
		}

		/// <summary>
		/// フォローボタンのアイコン状態を切り替える
		/// </summary>
		private void FollowIconReflesh()
		{
			// Exactly one of the four checks matches, so every flag combination sets one sprite.
			if (!bFollow && !bFollowed)
			{
				m_cFollowButton.normalSprite = "Button19";
			}
			if (!bFollow && bFollowed)
			{
				m_cFollowButton.normalSprite = "Button18";
			}
			if (bFollow && !bFollowed)
			{
				m_cFollowButton.normalSprite = "Button17";
			}
			if (bFollow && bFollowed)
			{
				m_cFollowButton.normalSprite = "Button16";
			}
		}

		//---------------------
		//　待ち状態
		//---------------------
		public enum eWaitMode
		{
			NO_WAIT = 0, // 待ちなし
			/// <summary>
			/// Update acts on WAIT_BLACK and WAIT_FOLLOW.
			/// </summary>
			WAIT_BLACK, // ブラック通信終了待ち
			WAIT_FOLLOW, // フォロー通信終了待ち
			WAIT_SIMPLEOPEN, // 簡易開き終了待ち
		};
	};
}
