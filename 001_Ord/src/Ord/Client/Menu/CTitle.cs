/*
 * Runs the title screen as a per-frame state machine. Taps go through TapAct and move the screen
 * from the version check through account authentication, the shop flow and the server login, while
 * Update polls the connection singletons each frame to advance or to drop into ERRORTAP. After
 * login it decides what comes next for the player: the first tutorial talk, the name-entry
 * tutorial, a fixed tutorial battle quest prepared in CoQuestPreparation, or the information web
 * view. It shares state with other code through public flags such as m_bGoHometown,
 * m_bGoBattleStudy, m_bCompMapLoad and m_bError, and through statics such as m_ISBeginner,
 * s_UserName and the title BGM playback. Awake must run before OnEnable, because it caches the
 * bloom component and the login buttons that the later methods use.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Ord.Client.Sound;
using Ord.Component;
using Ord.Client.Battle;
using com.garnorex.auth;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.PlayerData;
using Ord.Client.Common;
using Ord.Client.PlayerData;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.SystemPanel;
using Facebook.Unity;


namespace Ord.Client.Menu
{
	public class CTitle : MonoBehaviour
	{
		/// <summary>
		/// Update clears this on every frame except one where a tap lands while name entry is off
		/// and no request is in flight. So a true value set by the WAIT paths survives only under
		/// those conditions, and other code reads it through IsTapped.
		/// </summary>
		private bool m_IsTapped;
		/// <summary>
		/// True while the Tutorial01 FSM started in SERVERCONNECT is running. TapAct ignores all
		/// input while it is set, and Update calls TapAct once the tutorial reports it has stopped
		/// playing.
		/// </summary>
		private bool m_IsTutorial;
		/// <summary>
		/// Set when the first tutorial talk is tapped through. While it is true, background taps
		/// are blocked, OnDisable leaves the BGM playing, and SERVERCONNECT does not start
		/// Tutorial01 again.
		/// </summary>
		private bool m_IsNameEntry;

		/// <summary>
		/// Update acts on GARNOREXID, SHOPFLOW, TUTORIALTITLE, SHOPLIST, SERVERCONNECT and
		/// NAMEAFTER. TapAct acts on INFOWAIT, WAIT, TUTORIALTALK1, ERRORTAP, CONNECT and
		/// CHECKVERSION. The remaining states stay put until some method assigns a new state
		/// directly.
		/// </summary>
		private enum eTITLESTATE
		{
			NONE,
			CHECKVERSION,
			TUTORIALTITLE,
			SHOPFLOW,
			GARNOREXID,
			SERVERCONNECT,
			WAIT,
			TUTORIALTALK1,
			ERRORTAP,
			ERRORFIX,
			CONNECT,
			NAMEAFTER,
			BATTLESTUDY,
			INFOOPEN,
			INFOWAIT,
			SHOPLIST,
		}

		/// <summary>
		/// OnDisable resets this to NONE, and InitTitle moves it to CHECKVERSION.
		/// </summary>
		private eTITLESTATE m_eTitleState = eTITLESTATE.NONE;
		private UnityStandardAssets.ImageEffects.BloomOptimized m_FastBloom;

		/// <summary>
		/// Static, so the value outlives this component. The login result in SERVERCONNECT sets it,
		/// CoQuestPreparation forces it to true, and TutorialEnd clears it.
		/// </summary>
		private static bool m_ISBeginner;

		public bool m_bGoHometown = false;
		/// <summary>
		/// Set by LoadResult(true), or set directly when CSceneMerger reloads the map;
		/// CoQuestPreparation waits until it becomes true.
		/// </summary>
		public bool m_bCompMapLoad 	= false;

		/// <summary>
		/// When this is not empty it replaces the profile's player name, both in the tutorial
		/// battle member and in the name label shown by PlayNewTutorial02.
		/// </summary>
		public static string s_UserName = string.Empty;

		/// <summary>
		/// Becomes true only at the very end of a successful CoQuestPreparation. While it, or
		/// m_bGoHometown, is true, both login button handlers return at once.
		/// </summary>
		public bool m_bGoBattleStudy = false;
		/// <summary>
		/// Set when the first talk is tapped through. InitTitle then skips the version check and
		/// resumes NewTutorial02 if the server tutorial state has reached DISPLAY_NAME_ENTRY_.
		/// </summary>
		private bool m_bNameRegistration = false;
		/// <summary>
		/// Makes NAMEAFTER start CoQuestPreparation only once; OnEnable resets it.
		/// </summary>
		private bool m_bBattleWait = false;

		static CriAtomExPlayback s_cPlayback;
		/// <summary>
		/// True means the title BGM is stopped, so TitleBGMOn plays it only once per TitleBGMOff.
		/// Awake sets it so that the first TitleBGMOn starts the music.
		/// </summary>
		static bool	s_bReplayBGM;

		/// <summary>
		/// The last authentication source that Update has seen. Starting at None means the first
		/// Update refreshes the buttons again whenever the current source is anything other than
		/// None.
		/// </summary>
		private com.garnorex.auth.AuthenticationFrom m_oldAuthFrom = AuthenticationFrom.None;
		/// <summary>
		/// Captured in OnEnable. Connect compares it with the current ID to choose between the full
		/// GARNOREXID flow and the shorter TUTORIALTITLE path.
		/// </summary>
		private string m_oldGarnorexID = string.Empty;

		/// <summary>
		/// The quest ID used for the tutorial battle request, for CQuest.s_ChallengeQuestID and for
		/// the quest master lookup in CoQuestPreparation.
		/// </summary>
		private static int BATTLETUTORIALNO = 29;
		
		private CWebViewController WebViewController = null;
		public bool m_bOpenWebView = false;

		private UIButton m_btFacebookLogin = null;
		private UIButton m_btGarnorexAccountLogin = null;

		public static bool ISBeginner()
		{
			return m_ISBeginner;
		}

		/// <summary>
		/// Hides the quest theater and quest root and clears the beginner flag, so ISBeginner
		/// reports false from then on.
		/// </summary>
		public static void TutorialEnd()
		{
			CMenuMan.Instance.QuestTheater.SetActive( false );
			CMenuMan.Instance.QuestRoot.SetActive( false );
			m_ISBeginner = false;
		}

		/// <summary>
		/// Stops the title playback and marks the BGM as needing a replay, so the next TitleBGMOn
		/// restarts it.
		/// </summary>
		public static void TitleBGMOff()
		{
			CSoundMan.Stop( s_cPlayback, false );
			s_bReplayBGM = true;
		}
	
		public static void TitleBGMOn()
		{
			if ( s_bReplayBGM ) {
				s_cPlayback = CSoundMan.Play( "BGM_title_01" );
				s_bReplayBGM = false;
			}
		}

		public bool m_bError = false;
		
		/// <summary>
		/// Looks up the title UI by fixed child paths and wires the click handlers. A missing child
		/// makes the component lookup throw, so the hierarchy names must match these strings.
		/// </summary>
		void Awake()
		{
			m_IsTutorial = false;

			this.m_FastBloom = CMenuMan.Instance.TitleRoot.transform.FindChild ("TitleCamera").GetComponent<UnityStandardAssets.ImageEffects.BloomOptimized> ();
			this.m_FastBloom.enabled = false;
			// Marks the BGM as stopped, so the first InitTitle that calls TitleBGMOn actually
			// starts it.
			s_bReplayBGM = true;

			var title_root = CMenuMan.Instance.TitleRoot.transform.FindChild("UI Root_Title/Camera/UI_Title");
			m_btFacebookLogin = title_root.FindChild("FacebookIcon").GetComponent<UIButton>();
			m_btGarnorexAccountLogin = title_root.FindChild("GarnorexAccountIcon").GetComponent<UIButton>();

			title_root.FindChild("Version").GetComponent<UILabel>().text = "Version :" + CStartUp.GetApplicationVersion();
			title_root.FindChild("BackTouch").GetComponent<UIButton>().onClick.Add(new EventDelegate(OnTapBackTaouch));
			m_btGarnorexAccountLogin.onClick.Add(new EventDelegate(OnClickGarnorexAccount));
			m_btFacebookLogin.onClick.Add(new EventDelegate(OnClickFacebook));

		}

		public void OnEnable()
		{
			CStartUp.s_bUpdate = false;
			// Outside the boot section the enable does nothing, so every flag keeps its earlier
			// value.
			if (!CMenuMan.BootSection()) {
				return;
			}

			m_IsTapped = false;

			// Taken before any login, so Connect can tell whether the account changed while the
			// title was shown.
			m_oldGarnorexID = CGarnorexIDAuthentication.Instance.m_cAuth.GarnorexID;

			m_IsNameEntry = false;
			this.m_FastBloom.enabled = true;

			this.m_bGoBattleStudy = false;

			this.m_bCompMapLoad = false;
			this.m_bBattleWait = false;
			CLoadingScreen.Instance.SetOpekoAdvice (false,false);

			//	ポーズ解除
			if( CStartUp.Instance != null ) {
				// The DISPLAY_TITLE progress report is sent only when a CStartUp instance exists.
				CCLConnect.Instance.ConnectTutorialProgressUpdate( (int)eFIRST_LANCH_FLAG.DISPLAY_TITLE );
			}
			CheckAccountStateUI();
		}

		/// <summary>
		/// Each authentication source sets the sprite, tint and enabled state of both buttons, and
		/// None hides them both. The final SetActive(false) leaves the Facebook button hidden after
		/// every branch, so only the account button can end up visible.
		/// </summary>
		public void CheckAccountStateUI()
		{
			switch(CGarnorexIDAuthentication.Instance.m_cAuth.authFrom){
			case AuthenticationFrom.GarnorexAccount:
				m_btFacebookLogin.normalSprite = "CrossPlatform_FBNeutral";
				m_btFacebookLogin.defaultColor = Color.gray;
				m_btFacebookLogin.enabled = false;

				m_btGarnorexAccountLogin.normalSprite = "CrossPlatform_GarnorexLogin";
				m_btGarnorexAccountLogin.defaultColor = Color.white;
				m_btGarnorexAccountLogin.enabled = true;


				break;
			case AuthenticationFrom.Facebook:
				m_btFacebookLogin.normalSprite = "CrossPlatform_FBLogin";
				m_btFacebookLogin.defaultColor = Color.white;
				m_btFacebookLogin.enabled = true;


				m_btGarnorexAccountLogin.normalSprite = "CrossPlatform_GarnorexNeutral";
				m_btGarnorexAccountLogin.defaultColor = Color.gray;
				m_btGarnorexAccountLogin.enabled = false;

				break;
			case AuthenticationFrom.Mobile:
				m_btFacebookLogin.normalSprite = "CrossPlatform_FBNeutral";
				m_btFacebookLogin.defaultColor = Color.white;
				m_btFacebookLogin.enabled = true;

				m_btGarnorexAccountLogin.normalSprite = "CrossPlatform_GarnorexNeutral";
				m_btGarnorexAccountLogin.defaultColor = Color.white;
				m_btGarnorexAccountLogin.enabled = true;

				break;
			case AuthenticationFrom.None:
				m_btFacebookLogin.gameObject.SetActive(false);
				
				m_btGarnorexAccountLogin.gameObject.SetActive(false);
				break;
			}
			//ここで強制的に殺している
			m_btFacebookLogin.gameObject.SetActive(false);
		}

		/// <summary>
		/// Clicks are ignored once the screen is moving on to the hometown or the tutorial battle.
		/// </summary>
		public void OnClickGarnorexAccount(){
			if (m_bGoHometown || m_bGoBattleStudy)
				return;

			CGarnorexIDAuthentication.Instance.m_cAuth.ShowGarnorexAccountMenu();
		}

		public void OnClickFacebook(){

			if (m_bGoHometown || m_bGoBattleStudy)
				return;

			Debug.Log( "OnClickFacebook = " + CGarnorexIDAuthentication.Instance.m_cAuth.authFrom );
			// A player already linked through Facebook is logged out; anyone else is sent to the
			// Facebook login prompt.
			if (CGarnorexIDAuthentication.Instance.m_cAuth.authFrom == AuthenticationFrom.Facebook) {
				GarnorexAuthBinding_Android.LogoutWithFacebook();
			}else{
				// A null result, an error text, a cancel or an empty raw result all go to
				// LogoutByFacebookAccountError. Only a non-empty raw result passes the current
				// access token and app ID on to LoginWithFacebook. Any change in the
				// authentication source is picked up by Update, which then refreshes the buttons.
				FB.LogInWithReadPermissions(null, delegate(ILoginResult result) {
					if (result == null) {
						CGarnorexIDAuthentication.Instance.m_cAuth.LogoutByFacebookAccountError();
						return;
					}
					if (!string.IsNullOrEmpty(result.Error)){
						CGarnorexIDAuthentication.Instance.m_cAuth.LogoutByFacebookAccountError();
					}
					else if (result.Cancelled){
						CGarnorexIDAuthentication.Instance.m_cAuth.LogoutByFacebookAccountError();
					}
					else if (!string.IsNullOrEmpty(result.RawResult)){
						GarnorexAuthBinding_Android.LoginWithFacebook(AccessToken.CurrentAccessToken.TokenString, FB.AppId);
					}
					else {
						CGarnorexIDAuthentication.Instance.m_cAuth.LogoutByFacebookAccountError();
					}
				});
			}
		}

		/// <summary>
		/// Outside the boot section this returns early. Otherwise it closes the theater, turns off
		/// the bloom, stops the BGM unless name entry is running, resets the state to NONE and ends
		/// the running PlayMaker tutorial.
		/// </summary>
		public void OnDisable()
		{
			if (!CMenuMan.BootSection()) {
				return;
			}
			if( CQuestMan.Instance != null ) {
				CQuestMan.Instance.CloseTheaterWindow( );
			}
			
			if( this.m_FastBloom != null ) {
				this.m_FastBloom.enabled = false;
			}
			if( m_IsNameEntry == false ) {
				TitleBGMOff();
			}

			m_eTitleState = eTITLESTATE.NONE;
			CTutorial.Instance.EndPlayMaker();
		}
		
		/// <summary>
		/// Each frame runs in this order: the tap flag, the login button sync, the tutorial-end
		/// check, and then the handler for the current state.
		/// </summary>
		public void Update()
		{			
			if( CInputMan.Instance.IsTap(0) == true && m_IsNameEntry == false && CCLConnect.Instance.IsOnline == false ) {
			}
			else {
				m_IsTapped = false;
			}
			if(m_oldAuthFrom != CGarnorexIDAuthentication.Instance.m_cAuth.authFrom){
				CheckAccountStateUI();
				m_oldAuthFrom = CGarnorexIDAuthentication.Instance.m_cAuth.authFrom;
			}

			// The flag is cleared before TapAct is called because TapAct ignores every state while
			// the flag is true. The end of Tutorial01 therefore acts like a tap in TUTORIALTALK1.
			if( m_IsTutorial == true && CTutorial.Instance.m_bTutorialPlay == false ) {
				m_IsTutorial = false;
				TapAct();
			}
			
			switch( m_eTitleState ) {
			case eTITLESTATE.GARNOREXID:
				// Waits for authentication to produce a non-empty ID, then starts the title
				// display web flow and moves to SHOPFLOW. An authentication error shows the
				// restart dialog and moves to ERRORTAP instead.
				if( CGarnorexIDAuthentication.Instance.GetGarnorexID() != string.Empty ) {
					CWebAPIAccess.Instance.GameTitleDisplayFlow();
					m_eTitleState = eTITLESTATE.SHOPFLOW;
				}
				// 認証エラー時の処理追加
				else if( CGarnorexIDAuthentication.Instance.m_bError == true ){
					CCLConnect.Instance.m_bConnectError = false;
					m_eTitleState = eTITLESTATE.ERRORTAP;
					m_bError		= true;
					CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR, eERROR_PROCESS_B.RESTART );
				}
				break;
				
			case eTITLESTATE.SHOPFLOW:
				// Does nothing while the web API is still connecting. A maintenance result and any
				// other error show different dialogs, but both end in ERRORTAP.
				if( !CWebAPIAccess.Instance.bConnecting ){
					if( CWebAPIAccess.Instance.m_bError ){
						m_bError		= true;
						m_eTitleState = eTITLESTATE.ERRORTAP;
						if(CWebAPIAccess.Instance.m_eErrorType == CWebAPIAccess.eWEBAPIRESULT.MAINTENANCE){
							CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.MAINTENACE_ERROR, eERROR_PROCESS_B.RESTART );
						}else{
							CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR, eERROR_PROCESS_B.RESTART );
						}
					}else{
		                int nRegion		= CLocalSaveData.GetRegion();
		                // The debug KPI region, when enabled, replaces the region from local save
		                // data in the login request.
		                if ( CDebugParam.Instance.UseKpiRegion ) {
		                    CCLConnect.Instance.ConnectStart( CGarnorexIDAuthentication.Instance.GetGarnorexToken(), (int)CDebugParam.Instance.KpiRegion, string.Empty, string.Empty, string.Empty);
		                } else {
		                    CCLConnect.Instance.ConnectStart( CGarnorexIDAuthentication.Instance.GetGarnorexToken(), nRegion, string.Empty, string.Empty, string.Empty);
		                }
						m_eTitleState = eTITLESTATE.SERVERCONNECT;
					}
				}
				break;
			case eTITLESTATE.TUTORIALTITLE:
				// Reached from Connect when the account ID did not change. Once the progress
				// update finishes, this moves to SERVERCONNECT without calling ConnectStart, so
				// SERVERCONNECT evaluates the player data the listener already holds.
				if( !CCLConnect.Instance.IsOnline ){
					if( CCLConnect.Instance.m_bConnectError == true ) {
						CCLConnect.Instance.m_bConnectError = false;
						m_bError		= true;
						CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR, eERROR_PROCESS_B.RESTART );
						m_eTitleState = eTITLESTATE.ERRORTAP;
					}else{
						m_eTitleState = eTITLESTATE.SERVERCONNECT;
					}
				}
				break;
				
			case eTITLESTATE.SHOPLIST:
				// On success it restarts the version info download and returns to CHECKVERSION,
				// where the next tap evaluates the result.
				if( !CWebAPIAccess.Instance.bConnecting ){
					if( CWebAPIAccess.Instance.m_bError ){
						CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR, eERROR_PROCESS_B.RESTART );
						m_eTitleState = eTITLESTATE.ERRORTAP;
				
					}else{
						StartCoroutine( CStartUp_AssetBundle.CoAppInfoSet() );
						m_eTitleState = eTITLESTATE.CHECKVERSION;
					}
				}
				break;
				
			case eTITLESTATE.SERVERCONNECT:
				// Acts only once no request is in flight. A connection error shows a maintenance
				// or an account dialog and moves to ERRORTAP; otherwise the login result is read.
				if( !CCLConnect.Instance.IsOnline ) {
					// エラーダイアログ表示
					if( CCLConnect.Instance.m_bConnectError == true ) {
						CCLConnect.Instance.m_bConnectError = false;
						m_bError		= true;
						if(CCLConnect.Instance.m_eErrorIssue == eERROR_ISSUE_B.MAINTENACE_ERROR){
							CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.MAINTENACE_ERROR, eERROR_PROCESS_B.RESTART );
						}else{
							CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR, eERROR_PROCESS_B.RESTART );
						}
						m_eTitleState = eTITLESTATE.ERRORTAP;
					}
					else {
						// A debug tutorial number above ASSET_MAP_FINISH_ overrides the tutorial
						// state reported by the server.
						if( CDebugParam.Instance.Tutorial.TutorialNo > eFIRST_LANCH_FLAG.ASSET_MAP_FINISH_ ) {
							CCLConnect.Instance.m_iTutorialState = (int)CDebugParam.Instance.Tutorial.TutorialNo;
						}

						// A player counts as a beginner when the account is new or when the
						// profile's TutorialComplete is false.
						if( CCLConnect.Listener.IsNewAccount == true ) {
							m_ISBeginner = true;
						}
						else {
							CProfileDetail profile = new CProfileDetail();
							profile.SetPacket( CCLConnect.Listener.PlayerData );

							if( profile.TutorialComplete == false ) {
								m_ISBeginner = true;
							}
							else {
								m_ISBeginner = false;
							}
						}

						if( m_ISBeginner == true ) {
							// TUTORIAL_TITLE_PLAY時にデータが語られずCM等で死んだ時は
							// チュートリアルを全行程やり直す必要があるので
							// セーブデータをリセットしておく
							if( CStartUp.Instance == null ) {
								CLocalSaveData.SaveDataReset( );
							}

							if( m_IsNameEntry == false ) {
								CMenuMan.Instance.QuestRoot.SetActive( true );
								CMenuMan.Instance.QuestTheater.SetActive( true );
							
								// Starts the first tutorial talk. Update notices when it stops
								// playing and calls TapAct, which turns TUTORIALTALK1 into name
								// entry.
								CTutorial.Instance.StartPlaymakerFSM("Tutorial01", null, true, true );
								m_IsTutorial = true;
								m_eTitleState = eTITLESTATE.TUTORIALTALK1;
								CCLConnect.Instance.ConnectTutorialProgressUpdate( (int)eFIRST_LANCH_FLAG.OPEKO_1_START );
							}					
						}
						else {
							// DISPLAY_NAME_ENTRY_ and FINISH_NAME_ENTRY_ are caught by the case
							// labels first, so the default branch only ever sees other values.
							// Values below FINISH_NAME_ENTRY_ go to battle preparation. Values
							// from BATTLE_TUTORIAL_FINISH upward open the information view.
							// Anything in between goes straight to WAIT.
							switch( (eFIRST_LANCH_FLAG)CCLConnect.Instance.m_iTutorialState ) {
							case eFIRST_LANCH_FLAG.DISPLAY_NAME_ENTRY_:
							case eFIRST_LANCH_FLAG.FINISH_NAME_ENTRY_:
								PlayNewTutorial02();
								break;
							default:
								// チュートリアル終了
								if( CCLConnect.Instance.m_iTutorialState < (int)eFIRST_LANCH_FLAG.FINISH_NAME_ENTRY_ ) {
									m_eTitleState = eTITLESTATE.NAMEAFTER;
								}
								else if( CCLConnect.Instance.m_iTutorialState >= (int)eFIRST_LANCH_FLAG.BATTLE_TUTORIAL_FINISH ) {
									CGarnorexIDAuthentication.Instance.m_cAuth.CloseGarnorexAccountMenu();
									// The page stays in INFOOPEN until WebViewClose, registered
									// here as the close callback, moves the state to INFOWAIT.
									CWebViewController.Instance.OpenInformation();
									CWebViewController.Instance.SetOnCloseFunc(WebViewClose);
									m_eTitleState = eTITLESTATE.INFOOPEN;
								}
								else {
									m_IsTapped = true;
									m_eTitleState = eTITLESTATE.WAIT;
								}
								break;
							}
						}
					}
				}
				break;
				
			case eTITLESTATE.NAMEAFTER:
				// なまえ入力
				if( !CTutorial.Instance.m_bTutorialPlay ) {
					if( m_bBattleWait == false ) {
						m_bBattleWait = true;
						StartCoroutine( this.CoQuestPreparation( ));
					}
				}
				break;

			}
		}
		
		/// <summary>
		/// After the information view closes, the next tap in TapAct turns INFOWAIT into WAIT.
		/// </summary>
		public void WebViewClose()
		{
			m_bOpenWebView 	= false;
			m_eTitleState 	= eTITLESTATE.INFOWAIT;
		}
		/// <summary>
		/// A background tap counts only when name entry is off, no request is in flight and the
		/// account window is closed.
		/// </summary>
		public void OnTapBackTaouch()
		{
			if( m_IsNameEntry == false &&
				CCLConnect.Instance.IsOnline == false &&
				CGarnorexIDAuthentication.Instance.m_cAuth.m_bAccountWindowOpen == false
			) {
				TapAct();
			}
		}
		
		/// <summary>
		/// Runs the tutorial battle setup in this order: wait for the previous request, build the
		/// battle member from the profile, request quest 29, load the quest data, load the map,
		/// then wait for the map and any remaining request before setting m_bGoBattleStudy. A
		/// connection error at any of the waits leaves the state in ERRORTAP and ends the
		/// coroutine.
		/// </summary>
		private IEnumerator CoQuestPreparation( )
		{
			// Yielding 0 resumes on the next frame, so this polls once per frame until the request
			// finishes.
			while( CCLConnect.Instance.IsOnline ) {
				yield return 0;
			}
			
			if( CCLConnect.Instance.m_bConnectError ) {
				m_eTitleState = eTITLESTATE.ERRORTAP;
				yield break;
			}
			
			m_ISBeginner = true;
			
			CProfileDetail profile = new CProfileDetail();
			profile.SetPacket( CCLConnect.Listener.PlayerData );
			
			PlayerDataBattleMember battlemember = new PlayerDataBattleMember( );
			battlemember.playerIconUnitNo   = (short)profile.FaceIcon;
			battlemember.user_id            = profile.UserID;
			battlemember.num_godlevel       = profile.GodLevel;
			battlemember.nickName           = (short)profile.NickName;
			
			// A name typed during name entry takes priority over the name the server stored.
			if (s_UserName == string.Empty) {
				battlemember.playerName		= profile.PlayerName;
			} else {
				battlemember.playerName		= s_UserName;
			}

			CCLConnect.Listener.SetTroopsTraining( battlemember );
			
			CCLConnect.Instance.ConnectGoQuest(	BATTLETUTORIALNO );
			
			while( CCLConnect.Instance.IsOnline ) {
				yield return 0;
			}
			
			if( CCLConnect.Instance.m_bConnectError ) {
				m_eTitleState = eTITLESTATE.ERRORTAP;
				CLoadingScreen.Instance.SetOpekoAdvice (false,true);
				yield break;
			}
			
			CQuest.s_cQuestData = new CQuestData();
			CQuest.s_cQuestData.SetPacket( CCLConnect.Listener.QuestData );
			
			CMenuMan.Instance.QuestRoot.SetActive( true );
			CMenuMan.Instance.QuestTheater.SetActive( true );
			CLoadingScreen.Instance.SetOpekoAdvice (true, true);
			this.m_bNameRegistration = false;
			
			// No handler in Update or TapAct acts on BATTLESTUDY, so the title state machine goes
			// idle while this coroutine finishes.
			m_eTitleState = eTITLESTATE.BATTLESTUDY;
			this.m_bGoBattleStudy = false;
			
			this.m_bCompMapLoad = false;
			
			CQuest.s_ChallengeQuestID = BATTLETUTORIALNO;
			
			CMenuMan.Instance.BattleMode = eBATTLEMODE.SINGLE;
			
			MQuestMasterData quest;
			MQuestMaster.Instance.TryGetMasterData(BATTLETUTORIALNO, out quest);
			
			// With a CSceneMerger present, the map is reloaded in place and counted as loaded at
			// once. Without it, the facility and map scenes are loaded from asset bundles, and
			// completion arrives through LoadResult.
			if (CSceneMerger.Instance != null) {
				CMenuMan.Instance.ReloadMap(quest.Id_map, 0.3f, true);
				this.m_bCompMapLoad = true;
			}
			else {
				MMapMasterData mapMasterData;
				MMapMaster.Instance.TryGetMasterData((int)quest.Id_map, out mapMasterData);
				
				CMapInfo.Instance.m_MapData = mapMasterData;
				
				string sFacilitysceneName = CMapInfo.Instance.m_MapData.Id_facility;
				// Only the text after the last slash is kept. For example, "maps/field01" becomes
				// "field01", and a name with no slash is used unchanged.
				int iEnd = sFacilitysceneName.LastIndexOf("/");
				if( iEnd != -1 ) {
					sFacilitysceneName = sFacilitysceneName.Remove( 0, iEnd + 1);
				}
				
				string sMapSceneName = CMapInfo.Instance.m_MapData.Id_map;
				iEnd = sMapSceneName.LastIndexOf("/");
				if( iEnd != -1 ) {
					sMapSceneName = sMapSceneName.Remove( 0, iEnd + 1);
				}
				
				CMapInfo.Instance.m_MapName = sMapSceneName;
				// ロード処理後に読み込んでたら多重ロードになるので、こっちでロード処理を行う
				CAssetBundleManager.Instance.AssetBundleBattleSceneLoad( sFacilitysceneName, sMapSceneName, LoadResult );
			}
			
			// This wait ends only when m_bCompMapLoad is set, either by the CSceneMerger branch or
			// by LoadResult(true).
			while( !this.m_bCompMapLoad ) {
				yield return 0;
			}
			
			while( CCLConnect.Instance.IsOnline ) {
				yield return 0;
			}

			//	情報取得時にエラー発生
			if( CCLConnect.Instance.m_bConnectError ) {
				CLoadingScreen.Instance.SetOpekoAdvice (false,true);
				m_eTitleState = eTITLESTATE.ERRORTAP;
				
				yield break;
			}
			
			this.m_bGoBattleStudy = true;
			yield break;
		}
		
		/// <summary>
		/// This is the asset bundle scene load callback. On failure it destroys any partly loaded
		/// map and facility roots, resets the map load, raises the connection error flag and shows
		/// a data read error that requires a restart.
		/// </summary>
		public void LoadResult( bool flg ) {
			if ( flg ) {
				this.m_bCompMapLoad = true;
				return;
			}
			if ( CMenuMan.Instance.MapRoot != null ) {
				Destroy(CMenuMan.Instance.MapRoot);
			}

			if ( CMenuMan.Instance.FacilityRoot != null ) {
				Destroy(CMenuMan.Instance.FacilityRoot);
			}

			CMenuMan.Instance.MapLoadReset();

			//	処理をキャンセルした時
			CCLConnect.Instance.m_bConnectError = true;
			CLoadingScreen.Instance.SetOpekoAdvice (false,true);
			CCLConnect.Instance.ErrorDisplay( eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.DATA_READ_ERROR, eERROR_PROCESS_B.RESTART );
		}
	
		/// <summary>
		/// Taps are ignored while the connection error screen is showing, and also while a tutorial
		/// FSM is running.
		/// </summary>
		public void TapAct()
		{
			if( CConnectionErrorScreen.Instance.ISDisp() == true ) {
				return;
			}
			
			if( m_IsTutorial == false ) {
				switch( m_eTitleState ) {
				case eTITLESTATE.INFOWAIT:
					m_IsTapped = true;
					m_eTitleState = eTITLESTATE.WAIT;
					break;
				case eTITLESTATE.WAIT:
					m_IsTapped = true;
					break;
				case eTITLESTATE.TUTORIALTALK1:
					// Ends the first talk and switches to name entry. The state itself is not
					// changed here; m_bNameRegistration lets InitTitle resume with NewTutorial02
					// later.
					CUITheater.Instance.OpekoSprite.EffectManager.OpekoSpAnimStop( );
					m_IsNameEntry = true;
					m_IsTapped = true;
					
					CMenuMan.Instance.QuestTheater.SetActive( false );
					
					m_IsTutorial = false;
					m_bNameRegistration = true;
					break;
				case eTITLESTATE.ERRORTAP:
					// The tap only arms a retry by moving to CONNECT; the next tap then performs
					// it.
					if( CConnectionErrorScreen.Instance.ISDisp() == false ) {
						m_eTitleState = eTITLESTATE.CONNECT;
					}
					break;
				case eTITLESTATE.CONNECT:
					// バージョン情報を持っている限り、逐一データ確認に入らないようにする
					// ロード画面に戻るのも時間的に遅くなる
					if( CStartUp_AssetBundle.s_bVersionInfoFalse ) {
						// If an earlier version info download failed, the info is fetched again
						// before connecting.
						StartCoroutine( CStartUp_AssetBundle.CoAppInfoSet() );
						m_eTitleState = eTITLESTATE.CHECKVERSION;
					}
					else {
						Connect();
					}
					break;
					
				case eTITLESTATE.CHECKVERSION:
					// バージョンフラグ
					if( CStartUp_AssetBundle.s_bVersionInfoDownloadNow == false ) {
						if(	CDebugParam.Instance.AccessPoint == eACCESSPOINT.LOCAL ||
							(CStartUp.Instance != null && CStartUp.Instance.m_eAccessPoint == eACCESSPOINT.LOCAL) ||
							CDebugParam.Instance.VersionDebug == true
						) {
							Connect();
						}
						else if( CStartUp.GetApplicationVersion() != CStartUp_AssetBundle.s_cVerAdreInfo.ver ) {
							// バージョンがあってない
							m_eTitleState = eTITLESTATE.ERRORFIX;
							Application.OpenURL( CStartUp_AssetBundle.s_cVerAdreInfo.Link["JA"] );
						}
						else {
							Connect();
						}
					}
					// エラー発生
					else if( CStartUp_AssetBundle.s_bVersionInfoFalse ) {
						CCLConnect.Instance.ErrorDisplay_NoSection( eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR );
						m_eTitleState = eTITLESTATE.ERRORTAP;
					}
					break;
				}
			}
		}
		/// <summary>
		/// On the first title display, a changed Garnorex ID triggers the full ID and shop flow. An
		/// unchanged ID only sends a tutorial progress update before connecting.
		/// </summary>
		public void Connect(){
			// With no network at all, it shows the restart dialog and waits in ERRORTAP instead of
			// connecting.
			if( CStartUp.s_bFirstTitle == true ) {
				if( Application.internetReachability == NetworkReachability.NotReachable ) {
					CCLConnect.Instance.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.USER_ACCOUNT_ERROR, eERROR_PROCESS_B.RESTART);
					m_eTitleState = eTITLESTATE.ERRORTAP;
				}
				else {
					if(m_oldGarnorexID != CGarnorexIDAuthentication.Instance.GetGarnorexID()){
						CGarnorexIDAuthentication.Instance.m_cAuth.bChangeGarnorexID = false;
						m_oldGarnorexID = CGarnorexIDAuthentication.Instance.GetGarnorexID();
						m_eTitleState = eTITLESTATE.GARNOREXID;
					}else{
						//	ポーズ解除( チュートリアル開始前 )
						m_eTitleState = eTITLESTATE.TUTORIALTITLE;
						CCLConnect.Instance.ConnectTutorialProgressUpdate( (int)eFIRST_LANCH_FLAG.TOUCH_TITLE );
					}
				}
			}
			else {
				// After the first title display, a startup token, when present, logs in directly
				// with region 1.
				if( CStartUp.sGarnorexToken != null ) {
					ConsoleInput.AddText( "GarnorexID = ***" );
					CCLConnect.Instance.ConnectStart( CStartUp.sGarnorexToken, 1, string.Empty, string.Empty, string.Empty);
					m_eTitleState = eTITLESTATE.SERVERCONNECT;
				}
				// IDを指定しての起動が出来るようデバッグコードを変更
				else if ( CDebugParam.Instance.NoDeviceUniqueUser ||
						  CDebugParam.Instance.FixedUserID.Length != 0 ||
						  CDebugParam.Instance.DeviceUniqueUser) {
					// The debug user ID is built from the current time, for example 3/7
					// 14:05:09.042 becomes "37145942". A non-empty FixedUserID replaces it.
					System.Text.StringBuilder tlStringBuilder = new System.Text.StringBuilder();
					
					System.DateTime now = System.DateTime.Now;

					var userID = string.Empty;
					if( CDebugParam.Instance.NoDeviceUniqueUser ) {
						tlStringBuilder.Append(now.Month);
						tlStringBuilder.Append(now.Day);
						tlStringBuilder.Append(now.Hour);
						tlStringBuilder.Append(now.Minute);
						tlStringBuilder.Append(now.Second);
						tlStringBuilder.Append(now.Millisecond);
					}
					userID = tlStringBuilder.ToString();
					
					if ( CDebugParam.Instance.FixedUserID.Length != 0 ) {
						userID = CDebugParam.Instance.FixedUserID;
					}
					
					// Saving the ID makes the next Connect reuse it, because FixedUserID is then
					// non-empty.
					CDebugParam.Instance.FixedUserID = userID;					
					CCLConnect.Instance.ConnectStart( userID, 1, string.Empty, string.Empty, string.Empty );
					m_eTitleState = eTITLESTATE.SERVERCONNECT;
				}
				else {
					// Authentication is started only when no ID is held yet. Either way the state
					// waits in GARNOREXID for the result.
					if( CGarnorexIDAuthentication.Instance.GetGarnorexID() == string.Empty ) {
						CGarnorexIDAuthentication.Instance.AuthenticateGarnorex();
					}
					else {
						ConsoleInput.AddText( "asobi = " + CGarnorexIDAuthentication.Instance.GetGarnorexID() );
					}
					m_eTitleState = eTITLESTATE.GARNOREXID;
				}
			}
		}
		

		// 通常のスタートアップのタイトル設定メソッド
		public void InitTitle(){
			// When m_bError is set, all setup is skipped and only the flag is cleared, so the next
			// call performs the full setup. Otherwise it copies the startup debug options, starts
			// the version check and applies the saved sound, camera, resolution and effect options
			// before turning the BGM on.
			CLobiRecController.Instance.LoadOptionData();
			if( m_bError == false ) {
				// 起動オプション記述
				if( CStartUp.Instance != null ) {
					CDebugParam.Instance.VersionDebug  				= CStartUp.Instance.m_bDebugVersion;
					CDebugParam.Instance.AccessPoint				= CStartUp.Instance.m_eAccessPoint;
					CDebugParam.Instance.Tutorial.TutorialOn		= CStartUp.Instance.m_bTutorialOn;
					CDebugParam.Instance.Tutorial.TutorialNo		= (eFIRST_LANCH_FLAG)CStartUp.Instance.m_iTutorialDebug;
					CDebugParam.Instance.UseKpiRegion 		= CStartUp.Instance.m_bUseKpiRegion;
					CDebugParam.Instance.KpiRegion					= CStartUp.Instance.m_eUseKpiRegion;
				}

				// Resumes name entry right away, without another version check, after the first
				// talk has already been tapped through.
				if(m_bNameRegistration == true && CCLConnect.Instance.m_iTutorialState >= (int)eFIRST_LANCH_FLAG.DISPLAY_NAME_ENTRY_)
				{
					PlayNewTutorial02();
					return;
				}
				
				StartCoroutine( CStartUp_AssetBundle.CoAppInfoSet() );
				m_eTitleState = eTITLESTATE.CHECKVERSION;
				
				CLocalSaveData.Load(CLocalSaveData.eDATATYPE.OPTION);
				CSoundMan.SetVolume( CLocalSaveData.m_SaveData.Option.BGMVolume, CLocalSaveData.m_SaveData.Option.SEVolume, CLocalSaveData.m_SaveData.Option.VoiceVolume ); 
				CViewerCameraCore.SetOptionDragRate( CLocalSaveData.m_SaveData.Option.CameraSpeed );
				CViewerCameraCore.SetOptionPinchRate( CLocalSaveData.m_SaveData.Option.PinchIneria );
				
				COption.TitleResolution();
				
				// Effect levels other than these three leave the current quality unchanged.
				switch( CLocalSaveData.m_SaveData.Option.Effect ) {
				case COption.eLEVEL.HIGHLEVEL:
					CRenderManager.FieldEffect.SetEffectQuality_High();
					break;
					
				case COption.eLEVEL.MIDLEVEL:
					CRenderManager.FieldEffect.SetEffectQuality_Middle();
					break;
					
				case COption.eLEVEL.LOWLEVEL:
					CRenderManager.FieldEffect.SetEffectQuality_Low();
					break;
				}
				
				TitleBGMOn();
			}
			m_bError		= false;
		}

		/// <summary>
		/// Shows s_UserName, or the profile name when that is empty, in the tutorial name label. It
		/// then starts NewTutorial02, reports FINISH_NAME_ENTRY_, and enters NAMEAFTER so that
		/// battle preparation begins once the FSM ends.
		/// </summary>
		private void PlayNewTutorial02()
		{
			//	なまえ入力
			CProfileDetail profile = new CProfileDetail();
			profile.SetPacket( CCLConnect.Listener.PlayerData );
			if (s_UserName != string.Empty) {
				((UILabel)CMenuMan.Instance.QuestTheater.transform.FindChild("ReferenceTalk").transform.FindChild("User_Name").
				 GetComponent("UILabel")).text = s_UserName;
			}else{
				((UILabel)CMenuMan.Instance.QuestTheater.transform.FindChild("ReferenceTalk").transform.FindChild("User_Name").
				 GetComponent("UILabel")).text = profile.PlayerName;
			}
			
			CTutorial.Instance.StartPlaymakerFSM("NewTutorial02", null, true, true );
			CCLConnect.Instance.ConnectTutorialProgressUpdate( (int)eFIRST_LANCH_FLAG.FINISH_NAME_ENTRY_ );
			m_eTitleState = eTITLESTATE.NAMEAFTER;
		}

		/// <summary>
		/// Reflects the per-frame tap rule described at m_IsTapped.
		/// </summary>
		public bool IsTapped()
		{
			return m_IsTapped;
		}
		/// <summary>
		/// True from the end of the first talk, because it is set in TapAct and reset only in
		/// OnEnable.
		/// </summary>
		public bool IsNameEntry()
		{
			return m_IsNameEntry;
		}
	}
}
