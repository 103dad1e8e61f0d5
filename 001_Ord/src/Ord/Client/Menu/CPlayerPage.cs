/*
 * Shows another player's profile, with follow, block and battle-record views, either as a popup
 * that this component runs itself or as a page run by a CSect_PlayerPage section. In the popup
 * path, PopupOpen resets the UI through Initialize_Popup and asks CCLConnect for rival data.
 * Update then polls IsOnline2 every frame, and when a pending request ends it fills the page
 * through SetRivalData or closes it. Follow, unfollow and block taps change local flags at once
 * and set wait flags that Update clears when the reply arrives, reverting the follow state on
 * error. A frame countdown and those wait flags together cause taps to be ignored while a request
 * is pending.
 */
using UnityEngine;

using Ord.Common;
using Ord.Client.Render;
using Ord.Client.Render.UI;
using Ord.Client.Render.UI.SharePanel;

using Ord.Client.PlayerData;
using Ord.Common.Packet;
using Ord.Common.Enum;

namespace Ord.Client.Menu
{
	/// <summary>
	/// Keeps a single lazily found instance; the cached UI fields are usable only after GetUIParts
	/// has run, which both Instance and Initialize_Popup make sure of.
	/// </summary>
	public class CPlayerPage : MonoBehaviour
	{	
		/*	Public Parameter.	*/
		public delegate void Func();
		/// <summary>
		/// Invoked once by Close and then cleared; PopupOpen overwrites it, and also calls it at
		/// once when it cannot open.
		/// </summary>
		public Func		OnCloseFunc;

		/// <summary>
		/// Static, so it is shared by every instance; Initialize sets it to false.
		/// </summary>
		static bool OPTION_HideWord = true;

		// インスタンス.
		public static CPlayerPage Instance {
			get {
				// Found on first access under the menu panel, and the UI parts are cached in the
				// same step so later calls can use the fields directly.
				if ( s_instance == null ) {
					s_instance = CMenuMan.Instance.GetGUIParts( "MenuPanel/PlayerPage" ).GetComponent<CPlayerPage>();
					s_instance.GetUIParts();
				}
				
				return s_instance;
			}
		}
		static CPlayerPage s_instance;
		
		
		/// <summary>
		/// True while any reason to ignore a tap holds: the 20-frame countdown from
		/// SetBlockContinuityTouch is still running, or a popup load, follow, unfollow or block
		/// request is pending. The back, follow and block handlers check it first; the
		/// battle-record handlers do not.
		/// </summary>
		bool m_bWaitConnect() {
			if ( m_iBlockContinuityTouch > 0 ) {	// ボタン連打防止
				return true;
			}
			if ( m_bWait_PopupOpen ) {				// ポップアップ表示Wait
				return true;
			}
			if ( m_bWaitFollow  ) {				// フォロー通信Wait
				return true;
			}
			if ( m_bWaitUnFollow ) {				// 解除通信Wait
				return true;
			}
			if ( m_bWaitBlock ) {					// ブロック通信Wait
				return true;
			}
			return false;
		}
		
		// Sectionをセット.
		public void SetSection( CSect_PlayerPage sect ) {
			// Needed before any tap made outside popup mode, since those follow and block taps are
			// forwarded to this section object.
			m_cSect = sect;
		}
		
		// Close時のCallBackをセット
		public void SetOnCloseFunc( Func OnClose ){
			OnCloseFunc 					= OnClose;
		}
		
		/*	 ライバルデータの表示.	*/
		public static void Open( int userID ) {		// Open( int )
			// While IsOnline is true the call is dropped and nothing opens.
			if ( CCLConnect.Instance.IsOnline ) {
				return;
			}
			
			// Default header name for the single-argument overload.
			string	strHeaderName	= "RivalPage";
			Open( userID, strHeaderName );
		}
		
		// ライバルデータの表示.
		public static void Open( int userID, string headerName ) {	// Open( int, string )
			if ( CCLConnect.Instance.IsOnline ) {
				return;
			}
			
			// Opening is handed to CSect_PlayerPage; this method shows nothing by itself.
			CSect_PlayerPage.OpenSection( userID, headerName );
		}
		
		// ポップアップ表示.
		public static void PopupOpen( int userID, Func OnClose = null ) {
			// While IsOnline2 is true the popup does not open, but OnClose still runs so a caller
			// waiting on it can continue.
			if ( CCLConnect.Instance.IsOnline2 ) {
				if ( OnClose != null ) {
					OnClose();
				}
				
				return;
			}
			
			// Must come before the request below: it resets labels and flags and sets
			// m_bWait_PopupOpen, which Update uses to recognise the reply.
			Instance.Initialize_Popup();
			
			// Set after Initialize_Popup, which leaves this field untouched.
			Instance.OnCloseFunc 			= OnClose;
			Instance.m_cFaceIconTexture.transform.FindChild( "UnitAura" ).GetComponent<CUnitAura>().m_bMyProfile	= false;
			
			// リクエスト投げる.
			CCLConnect.Instance.RequestRivalData( userID );
			
			// Same troop display position used by SetRivalData and the battle-record back button.
			CTroopsUnitDisp.Instance.SetPosition( new Vector3( 0.0f, -105.0f, 0.0f ) );	//unit&Name.
		}
		
		//
		void Update() {			
			// Counts down on every frame, also outside popup mode, so the tap block ends 20 frames
			// after it was set; Update only runs while the component is enabled.
			UpdateBlockContinuityTouch();					// Touch y.
			
			// Only popup mode polls for replies here; in page mode, taps go through the section
			// object and no wait flag is set.
			if ( m_bPopupMode ) {
				// A reply is recognised by IsOnline2 being false while the matching wait flag is
				// set; each flag is cleared after it is handled, so every reply is processed once.
				if ( m_bWait_PopupOpen && !CCLConnect.Instance.IsOnline2 ) {	// 相手の情報所得待ち➔OK
					if ( CCLConnect.Instance.m_bConnectError ) {
						Close();
					}
					else {
						OnLoadRivalData();
					}
					m_bWait_PopupOpen				= false;
				}
				
				// m_bFollow was already set to true at tap time, so a connection error or a
				// LIMIT_FOLLOW result sets it back to false and redraws the icon; on success only
				// the home-town follow counter goes up by one.
				if ( m_bWaitFollow && !CCLConnect.Instance.IsOnline2 ) {		// フォロー通信待ち➔OK
					if ( CCLConnect.Instance.m_bConnectError ) {
						SetFollowState( false );
						FollowIconReflesh();
					} else {
						// 総合力足りない.
						if ( CCLConnect.Listener2.RivalResult == eRESULT_RIVAL.LIMIT_FOLLOW ) {	// Listener2.RivalResult
							string strMessage		= TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 27 );
							CUIYesNoOkWindow.Instance.OpenOk( strMessage );
							SetFollowState( false );
							FollowIconReflesh();
						} else {
							// フォロー数表示をインクリメント
							CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown/UI_RivalIcon" ).GetComponent<CRivalIcon>().AddFollowNum( 1 );
						}
					}
					m_bWaitFollow					= false;
				}
				
				// Mirror of the follow case: m_bFollow was cleared at tap time, so an error
				// restores it to true, and success lowers the home-town follow counter by one.
				if ( m_bWaitUnFollow && !CCLConnect.Instance.IsOnline2 ) {		// アンフォロー通信待ち➔OK
					if ( CCLConnect.Instance.m_bConnectError ) {
						SetFollowState( true );
						FollowIconReflesh();
					} else {
						// フォロー数表示をデクリメント
						CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown/UI_RivalIcon" ).GetComponent<CRivalIcon>().AddFollowNum( -1 );
					}
					m_bWaitUnFollow					= false;
				}
				
				// The popup closes as soon as the block reply arrives, whether or not
				// m_bConnectError is set.
				if ( m_bWaitBlock && !CCLConnect.Instance.IsOnline2 ) {		// ブロック通信待ち➔OK
					Close();	// Close.
					m_bWaitBlock					= false;
				}
			}
		}
		
		// Touch完全禁止解除CountDown.
		void UpdateBlockContinuityTouch() {
			// Decrements and clamps at zero, so a value of 20 lets taps through again after 20
			// Update calls, and the counter then stays at 0.
			--m_iBlockContinuityTouch;
			if ( m_iBlockContinuityTouch < 0 ) {
				m_iBlockContinuityTouch				= 0;
			}
		}
		
		// ボタン連打防止セット.
		void SetBlockContinuityTouch() {
			// Number of Update frames during which m_bWaitConnect reports a wait.
			m_iBlockContinuityTouch					= 20;
		}
		
		// ライバルデータ取得結果.
		void OnLoadRivalData() {
			// A blocked relation shows a warning and closes the popup instead of filling the page;
			// outside popup mode nothing is shown for it.
			if ( CCLConnect.Instance.RivalData.Relation == eRivalStatus.BLACK ) {	// ブロック状態である
				if ( m_bPopupMode ) {
					string strMessage				= TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 25 );		// テキスト.
					CUIYesNoOkWindow.Instance.OpenOk( strMessage );											// 開く.
					Close();																				// 自身を閉じる.
				}
			} else {
				SetRivalData( CCLConnect.Instance.RivalData );												// 表示を更新するだけ.
			}
		}
		
		// ページ起動初期化.
		public void Initialize() {
			// Resets popup mode and every wait flag so a reused instance starts clean; the tap
			// countdown is left as it is.
			OPTION_HideWord					= false;
			m_bPopupMode					= false;
			m_bWait_PopupOpen				= false;
			m_bWaitFollow					= false;
			m_bWaitUnFollow					= false;
			m_bWaitBlock					= false;
			
			// Starts on the main profile page; the background and back button are turned on only
			// by Initialize_Popup.
			m_tMainPage.gameObject.SetActive( true );
			m_tBattleRecordPage.gameObject.SetActive( false );
			m_tWordChangePage.gameObject.SetActive( false );
			m_tBackGround.gameObject.SetActive( false );
			m_tBackButton.gameObject.SetActive( false );
			// function_disable_status is a bit mask, and the Follow area is shown only when the
			// eGRAYOUT.FOLLOW bit is clear; with that bit set, the whole Follow object is hidden.
			if ( ( CCLConnect.Listener.ChallengeInfo.function_disable_status & (int)eGRAYOUT.FOLLOW ) == 0 ) {
				m_tFollow.gameObject.SetActive( true );
			} else {
				m_tFollow.gameObject.SetActive( false );
			}
			if ( OPTION_HideWord ) {
				m_tWordView.gameObject.SetActive( false );
			}
			
			// Set blank text.
			m_cLabel_AnotherName.text		= string.Empty;
			// Emptied so values from a previous player are not visible while the new data is
			// pending.
			m_cLabel_BattlePoint.text		= string.Empty;
			m_cLabel_GodLevel.text			= string.Empty;
			m_cLabel_ID.text				= string.Empty;
			m_cLabel_PlayerName.text		= string.Empty;
			m_cLabel_FollowNum.text			= string.Empty;
			m_cLabel_FollowerNum.text		= string.Empty;
			m_cLabel_Word.text				= string.Empty;
			m_cFaceIconTexture.mainTexture	= null;
			// Replaced by FollowIconReflesh once the relation is known.
			m_cFollowButton.normalSprite 	= "None";
			// Shown again by UpdateGodRankIcon.
			m_cGodRankIcon.gameObject.SetActive( false );
			
			m_cLabel_CountTotalWorldBattle.text	= string.Empty;
			m_cLabel_CountVictory.text			= string.Empty;
			m_cLabel_CurrentVictory.text		= string.Empty;
			m_cLabel_MaxVictory.text			= string.Empty;
			m_cLabel_CountFirstPlace.text		= string.Empty;
			m_cLabel_CountEventBattle.text		= string.Empty;
			m_cLabel_CountEventBattleWin.text	= string.Empty;
			m_cLabel_MaxDailyRanking.text		= string.Empty;
			m_cLabel_CountDailyRankingWin.text	= string.Empty;
			
			// Disenable Change ButtonObj.
			m_gChangeButtonFaceIcon.SetActive( false );
			// The change buttons and the face-icon button are turned off here, and nothing in this
			// class turns them back on.
			m_gChangeButtonAnothername.SetActive( false );
			m_gChangeButtonWord.SetActive( false );
			m_cFaceIconButton.enabled = false;
			
			// 各種ボタンにイベントを登録.
			EventDelegate.Set( m_cFollowButton.onClick,  new EventDelegate.Callback( OnClickFollowButton ) 		);
			// EventDelegate.Set replaces the click list instead of adding to it, so calling
			// Initialize more than once does not stack handlers.
			EventDelegate.Set( m_cBlockButton.onClick,  new EventDelegate.Callback( OnClickBlackButton ) 		);
			EventDelegate.Set( m_cBattleRecordButton.onClick,  new EventDelegate.Callback( OnClickBattleRecordButton ) );
			EventDelegate.Set( m_cBattleRecordBackButton.onClick,  new EventDelegate.Callback( OnClickBattleRecordBackButton ) );
			EventDelegate.Set( m_cBackButton.onClick,  new EventDelegate.Callback( OnClickBackButton ) 			);
		}
		
		/// <summary>
		/// Popup setup: caches parts, resets through Initialize, enables the component so Update
		/// runs, shows the background, back button and root, and finally sets m_bWait_PopupOpen so
		/// Update treats the next drop of IsOnline2 as the rival-data reply.
		/// </summary>
		void Initialize_Popup() {
			GetUIParts();
			
			Initialize();
			
			m_bPopupMode									= true;
			
			enabled											= true;
			gameObject.SetActive( true );
			
			m_tBackGround.gameObject.SetActive( true );
			m_tBackButton.gameObject.SetActive( true );
			
			// Shows the follow button only if the FOLLOW bit is clear; the block button is hidden
			// in either branch.
			ViewFollowButton( true );
			
			ViewRoot();
			
			m_bWait_PopupOpen								= true;
		}
		
		public void ViewRoot() {
			m_tUIRoot.gameObject.SetActive( true );
		}
		
		// 閉じる.
		public void Close() {
			// Also reached from Update on a load error, a blocked relation, or a finished block
			// request.
			m_tUIRoot.gameObject.SetActive( false );
			
			m_tBackButton.gameObject.SetActive( false );
			m_tBackGround.gameObject.SetActive( false );
			
			
			
			//unit&Name
			CTroopsUnitDisp.Instance.Display( false, false );
			
			m_bPopupMode									= false;
			
			// Cleared after the call, so the callback fires at most once per PopupOpen.
			if ( OnCloseFunc != null ) {
				OnCloseFunc();
				OnCloseFunc									= null;
			}
			
			// Stops Update, so wait flags are not polled until Initialize_Popup enables the
			// component again.
			enabled											= false;
		}
		
		// UIパーツ取得.
		public void GetUIParts() {
			// The m_tUIRoot guard means the hierarchy is searched only once; every path below must
			// exist in the scene for the following component lookups to succeed.
			if ( m_tUIRoot == null ) {
				m_tUIRoot							= CMenuMan.Instance.GetGUIParts( "MenuPanel/PlayerPage/UI_Hometown_PlayerPage" ).transform;
				
				m_tMainPage							= m_tUIRoot.FindChild( "MainPage" );			// プロフィールページ
				m_tBattleRecordPage					= m_tUIRoot.FindChild( "BattleRecord" );		// 対戦成績ページ
				m_tWordChangePage					= m_tUIRoot.FindChild( "WordChange" );			// 一言変更ページ
				m_tBackGround						= m_tUIRoot.FindChild( "Background" );			// 背景
				m_tBackButton						= m_tUIRoot.FindChild( "BackButton" );				// バックボタン
				
				m_tWordView							= m_tMainPage.FindChild( "Word" );				// (ひとこと)
				m_tFollow							= m_tMainPage.FindChild( "Follow" );			// (フォロー)
				
				m_gChangeButtonAnothername			= m_tMainPage.FindChild( "Profile/SecondName/Change_Button" ).gameObject;	// gameObject of (リンク変更ボタン)
				m_gChangeButtonFaceIcon				= m_tMainPage.FindChild( "Profile/FaceIcon/Change_Button" ).gameObject;		// gameObject of (表情変更ボタン)
				m_gChangeButtonWord					= m_tMainPage.FindChild( "Word/Change_Button" ).gameObject;					// gameObject of (一言変更ボタン)
				
				m_cFaceIconButton					= m_tMainPage.FindChild( "Profile/FaceIcon" ).GetComponent<UIButton>();		// かおボタン
				m_cFollowButton						= m_tMainPage.FindChild( "Follow/FollowButton" ).GetComponent<UIButton>();	// フォローボタン
				m_cBlockButton						= m_tMainPage.FindChild( "Follow/BlockButton" ).GetComponent<UIButton>();	// ブロックボタン
				m_cBattleRecordButton				= m_tMainPage.FindChild( "BattleRecordButton" ).GetComponent<UIButton>();	// 対戦成績ボタン
				m_cBattleRecordBackButton			= m_tBattleRecordPage.FindChild( "BackButton" ).GetComponent<UIButton>();	// (対戦成績)戻るボタン
				m_cBackButton						= m_tBackButton.GetComponent<UIButton>();									// バックボタン
				
				m_cLabel_AnotherName				= m_tMainPage.FindChild( "Profile/SecondName/Name" ).GetComponent<UILabel>();	// リンクテキスト
				m_cLabel_PlayerName					= m_tMainPage.FindChild( "Profile/Name/Name" ).GetComponent<UILabel>();			// 名前テキスト
				m_cLabel_GodLevel					= m_tMainPage.FindChild( "Profile/RankIcon/Rank" ).GetComponent<UILabel>();		// 神位テキスト
				m_cSprite_GodLevel					= m_tMainPage.FindChild( "Profile/RankIcon/Icon" ).GetComponent<UISprite>();	// 神位アイコン画像
				m_cLabel_BattlePoint				= m_tMainPage.FindChild( "Profile/Average/BP" ).GetComponent<UILabel>();		// 総合戦力テキスト
				m_cLabel_ID							= m_tMainPage.FindChild( "Profile/FaceIcon/Event_ID" ).GetComponent<UILabel>();// ID テキスト
				m_cLabel_FollowNum					= m_tMainPage.FindChild( "Follow/FollowLabel/FollowNum" ).GetComponent<UILabel>();	// フォロー数テキスト
				m_cLabel_FollowerNum				= m_tMainPage.FindChild( "Follow/FollowerLabel/FollowerNum" ).GetComponent<UILabel>();// フォロワー数テキスト
				m_cLabel_Word						= m_tMainPage.FindChild( "Word/Sentence" ).GetComponent<UILabel>();			// 一言テキスト
				m_cFaceIconTexture					= m_tMainPage.FindChild( "Profile/FaceIcon/Texture" ).GetComponent<UITexture>();					// かお画像(ロード済)
				m_cGodRankIcon						= m_tMainPage.FindChild( "Profile/RankIcon/UI_GodRankIcon" ).GetComponent<CUIGodRankIcon>();		// 神位アイコン
				
				m_cLabel_CountTotalWorldBattle		= m_tBattleRecordPage.FindChild( "Profile/MiddleName/Count" ).GetComponent<UILabel>();			// 対戦回数(世界)
				m_cLabel_CountVictory				= m_tBattleRecordPage.FindChild( "Profile/MiddleName 2/Count" ).GetComponent<UILabel>();		// 対戦回数(勝)
				m_cLabel_CurrentVictory				= m_tBattleRecordPage.FindChild( "Profile/MiddleName 3/Count" ).GetComponent<UILabel>();		// 連勝数(現在)
				m_cLabel_MaxVictory					= m_tBattleRecordPage.FindChild( "Profile/MiddleName 4/Count" ).GetComponent<UILabel>();		// 連勝数(最高)
				m_cLabel_CountFirstPlace			= m_tBattleRecordPage.FindChild( "Profile/MiddleName 5/Count" ).GetComponent<UILabel>();		// 1位獲得数
				m_cLabel_CountEventBattle			= m_tBattleRecordPage.FindChild( "Profile/MiddleName 6/Count" ).GetComponent<UILabel>();		// イベント戦回数
				m_cLabel_CountEventBattleWin		= m_tBattleRecordPage.FindChild( "Profile/MiddleName 7/Count" ).GetComponent<UILabel>();		// イベント戦勝回数
				m_cLabel_MaxDailyRanking			= m_tBattleRecordPage.FindChild( "Profile/MiddleName 8/Count" ).GetComponent<UILabel>();		// デイリー戦最高位
				m_cLabel_CountDailyRankingWin		= m_tBattleRecordPage.FindChild( "Profile/MiddleName 9/Count" ).GetComponent<UILabel>();		// デイリー戦勝数
			}
		}
		
		// おおかたのUIは閉じる. (Profile系は閉じない)
		public void SimpleClose() {
			// Hides the page without going through Close, so OnCloseFunc, popup mode and the
			// enabled state stay as they were; the main page is made active again for the next
			// time the page is shown.
			m_tBackGround.gameObject.SetActive( false );
			m_tBackButton.gameObject.SetActive( false );
			m_tUIRoot.gameObject.SetActive( false );
			
			// 戻る処理相当に.
			m_tMainPage.gameObject.SetActive( true );
			m_tBattleRecordPage.gameObject.SetActive( false );
		}
		
		// GodRankIconのアップデート.
		public void UpdateGodRankIcon( int rankID ) {
			// Shows the icon again after Initialize hid it.
			m_cGodRankIcon.SetGodRankIcon( rankID );
			m_cGodRankIcon.gameObject.SetActive( true );
		}
		
		// フォローボタン表示OnOFF.
		public void ViewFollowButton( bool bView ) {
			// Same FOLLOW bit test as in Initialize.
			if ( ( CCLConnect.Listener.ChallengeInfo.function_disable_status & (int)eGRAYOUT.FOLLOW ) == 0 ) {
				m_cFollowButton.gameObject.SetActive( bView );
				m_cBlockButton.gameObject.SetActive( false );
			} else {
				m_cFollowButton.gameObject.SetActive( false );
				m_cBlockButton.gameObject.SetActive( false );
			}
		}
		
		// ライバルデータ.
		public void SetRivalData( CRivalDetail RivalData ) { // ライバルページから呼ばれる.
			if ( RivalData == null ) {
				CLogMan.Log( "!!Error!! No RivalData" );
			}
			
			// オーラ	
			m_cFaceIconTexture.transform.FindChild( "UnitAura" ).GetComponent<CUnitAura>().m_bMyProfile	= false;
			// The aura uses the rival's value, with m_bMyProfile set to false as in PopupOpen.
			m_cFaceIconTexture.transform.FindChild( "UnitAura" ).GetComponent<CUnitAura>().Open( RivalData.Aura );
			// Kept for the follow, unfollow and block requests made by the click handlers.
			m_iUserID										= RivalData.UserID;
			
			// 刷新
			switch( RivalData.Relation ) {
			case eRivalStatus.FOLLOW:		// お気に入り、フォロー
				m_bFollow 					= true;
				m_bFollowed 				= false;
				break;
			case eRivalStatus.FOLLOWER:		// 自分がフォローされている
				m_bFollow 					= false;
				m_bFollowed 				= true;
				break;
			case eRivalStatus.MUTUALLY:		// フォロー中&フォローされている
				m_bFollow 					= true;
				m_bFollowed 				= true;
				break;
			case eRivalStatus.NONE:			// 未接点
				m_bFollow 					= false;
				m_bFollowed 				= false;
				break;
			case eRivalStatus.BLACK:		// ブロック中
				break;
			default:
				break;
			}
			// Runs after the switch so the button matches the flags just set.
			FollowIconReflesh();
			
			// プロフィール情報.
			m_cLabel_AnotherName.text		= TextManager.Instance.GetText( eTEXT.PLAYER_NAME_TITLE, RivalData.NickName );		// リンクテキスト
			m_cLabel_PlayerName.text		= RivalData.PlayerName;							// メイン名称テキスト
			m_cLabel_GodLevel.text			= RivalData.GodLevel.ToString();				// 神位テキスト
			m_cLabel_BattlePoint.text		= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM, 65 ).ToString();			// 総合戦力テキスト
			m_cLabel_FollowNum.text			= RivalData.FollowCount.ToString();				// フォロー数.
			m_cLabel_FollowerNum.text		= RivalData.FollowerCount.ToString();			// フォロワー数.
			m_cLabel_ID.text				= "ID:" + RivalData.PlayerID;					// Player(UniqueID).
			m_cLabel_Word.text				= RivalData.Message;							// 一言.
			
			// 神位アイコン.
			MGodLevelMasterData				data;
			// The label filled from GodLevel above is overwritten here with localized text keyed
			// by the master data ID.
			MGodLevelMaster.Instance.TryGetMasterData( RivalData.GodLevel, out data );
			
			m_cSprite_GodLevel.spriteName	= data.God_level_icon;
			m_cLabel_GodLevel.text			= TextManager.Instance.GetText( eTEXT.GOD_LEVEL, data.ID );
			UpdateGodRankIcon( data.ID );
			
			// 顔画像.
			string											strFaceIconName	= CRenderDef.GetCardNo2Name( RivalData.FaceIcon );		// 顔アイコンの名前作成.
			RequestFaceIconTexture(							strFaceIconName );														// UIで使うTextureを取得する.
			
			
			// 対戦成績.
			m_cLabel_CountTotalWorldBattle.text	= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	26 ).ToString();		// 世界に仕様変更。(既存のCountryPlayer対応)
			m_cLabel_CountVictory.text			= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	14 ).ToString();		// 対戦回数(勝)
			m_cLabel_CurrentVictory.text		= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	8 ).ToString();		// 連勝数(現在)
			m_cLabel_MaxVictory.text			= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,		35 ).ToString();		// 連勝数(最高)
			m_cLabel_CountFirstPlace.text		= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	11 ).ToString();		// BattleRanking1位獲得数
			m_cLabel_CountEventBattle.text		= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	37 ).ToString();		// イベント戦回数
			m_cLabel_CountEventBattleWin.text	= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	38 ).ToString();		// イベント戦勝利数
			m_cLabel_MaxDailyRanking.text		= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,		39 ).ToString();	// イベント戦日間最高ランク！！
			m_cLabel_CountDailyRankingWin.text	= RivalData.GetScore( eREFER_CATEGORY.COUNT_ALL_SUM,	40 ).ToString();	// イベント戦1位獲得数
			
			// 部隊.
			COneUnitData[]	troop							= new COneUnitData[RivalData.Troop.UnitNumber];
			for ( int i = 0 ; i < RivalData.Troop.UnitNumber ; ++i ) {
				troop[i]									= RivalData.Troop[i];
			}
			
			// unit&Name
			CTroopsUnitDisp.Instance.SetPosition( new Vector3( 0.0f, -105.0f, 0.0f ) );
			CTroopsUnitDisp.Instance.SetUnitData( troop );
		}
		
		// フォローしているかどうか.
		public void SetFollowState( bool follow ) {
			// Only the following flag changes; callers must call FollowIconReflesh themselves to
			// update the button.
			m_bFollow						= follow;
		}
		
		public void FollowIconReflesh() {
			// Each of the four combinations of m_bFollow and m_bFollowed picks one sprite, and
			// exactly one branch matches; for example, m_bFollow true and m_bFollowed false gives
			// Button17.
			if ( !m_bFollow && !m_bFollowed ) {
				m_cFollowButton.normalSprite 	= "Button19";
			}
			if ( !m_bFollow && m_bFollowed ) {
				m_cFollowButton.normalSprite 	= "Button18";
			}
			if ( m_bFollow && !m_bFollowed ) {
				m_cFollowButton.normalSprite 	= "Button17";
			}
			if ( m_bFollow && m_bFollowed ) {
				m_cFollowButton.normalSprite 	= "Button16";
			}
		}
		
		// バックボタン.
		private void OnClickBackButton() {
			if ( m_bWaitConnect() ) {
				return;
			}
			// Back does nothing while IsOnline2 is true.
			if ( CCLConnect.Instance.IsOnline2 ) {
				return;
			}
			
			Close();															// 閉じる処理.
		}
		
		// フォローボタン.
		private void OnClickFollowButton() {
			if ( m_bWaitConnect() ) {
				return;
			}
			// Popup mode calls CCLConnect directly and sets a wait flag that Update resolves; page
			// mode forwards to m_cSect and relies only on the tap countdown.
			if ( m_bPopupMode ) {
				if ( CCLConnect.Instance.IsOnline2 ) {
					CLogMan.Log( "通信中" );
					return;
				}
				
				// The flag flips before the reply so the icon changes at once; Update reverts it
				// if the request fails.
				if ( m_bFollow ) {																	// フォローしているなら
					CCLConnect.Instance.UnFollowRequest_Simple( m_iUserID );						// アンフォロー通信
					m_bFollow										= false;
					m_bWaitUnFollow									= true;
					
					SetBlockContinuityTouch();
				} else {																		// フォローしてないなら
					// Stops the follow locally once the follow count has reached the limit,
					// showing the same message Update shows for a LIMIT_FOLLOW reply.
					if ( isCanAdditionalFollow() ) {
						CCLConnect.Instance.FollowRequest_Simple( m_iUserID );							// フォロー通信
						m_bFollow										= true;
						m_bWaitFollow									= true;
						
						SetBlockContinuityTouch();
					} else {
						string										strMessage		= TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 27 );
						CUIYesNoOkWindow.Instance.OpenOk( strMessage );
					}
				}
				
				FollowIconReflesh();
			} else {
				// Page mode checks IsOnline rather than IsOnline2.
				if ( CCLConnect.Instance.IsOnline ) {
					return;
				}
				
				if ( m_bFollow ) {																	// フォローしているなら
					m_cSect.OnClickUnFollowButton( m_iUserID );										// アンフォロー通信。
					m_bFollow										= false;
					
					SetBlockContinuityTouch();
				} else {
					if ( isCanAdditionalFollow() ) {
						m_cSect.OnClickFollowButton( m_iUserID );										// フォロー通信。
						m_bFollow										= true;
						
						SetBlockContinuityTouch();
					} else {
						string										strMessage		= TextManager.Instance.GetText( eTEXT.WARRING_MESSAGE, 27 );
						CUIYesNoOkWindow.Instance.OpenOk( strMessage );
					}
				}
				
				FollowIconReflesh();
			}
		}
		
		bool isCanAdditionalFollow() {
			// The limit comes from the local player's level: that level looks up Rivall_add in the
			// level master, and the count comes from the home-town rival icon. With Rivall_add 30
			// and a count of 30 no further follow is allowed, while a count of 29 allows one more.
			CProfileDetail													profile			= new CProfileDetail();
			profile.SetPacket( CCLConnect.Listener.PlayerData );
			int																godlevel		= profile.GodLevel;
			MGodLevelMasterData												data;
			MGodLevelMaster.Instance.TryGetMasterData( godlevel, out data );
			int																rivallAdd		= data.Rivall_add;
			int																followers		= CMenuMan.Instance.GetGUIParts( "MenuPanel/HomeTown/UI_RivalIcon" ).GetComponent<CRivalIcon>().GetFollowNum();

			if ( followers >= rivallAdd ) {
				return false;
			}
			return true;
		}
		
		
		// かお画像用リクエスト.
		void RequestFaceIconTexture(
			string		iconName
		) {
			// アイコンのロード開始（ロード完了時にOnLoadFaceIconTexture()が呼ばれる）。
			UnityEngine.Object	obj		= CAssetBundleManager.Instance.DownloadAndGetAsset(
				iconName,				// AssetBundle名.
				iconName,				// アセット名.
				OnLoadFaceIconTexture,	// 取得時コールバック.
				100.0f,					// プライオリティ.
				true					// 修復処理.
			);
			
			// キャッシュ情報があったので即返却の可能性が。
			if ( obj != null ) {
				// A non-null return means the asset was already at hand, so the texture is applied
				// here instead of waiting for the callback.
				OnLoadFaceIconTexture( obj );
			}
		}
		
		// かお画像ロード結果.
		private void OnLoadFaceIconTexture( Object obj ) {
			m_cFaceIconTexture.mainTexture			= (Texture2D)obj;
		}
		
		/// <summary>
		/// Block: popup mode sets m_bWaitBlock, sends the request, and lets Update close the popup
		/// when it ends; page mode forwards to m_cSect.
		/// </summary>
		private void OnClickBlackButton() {
			if ( m_bWaitConnect() ) {
				return;
			}
			if ( m_bPopupMode ) {
				if ( CCLConnect.Instance.IsOnline2 ) {
					return;
				}
				
				m_bWaitBlock						= true;
				CCLConnect.Instance.BlackRequest( m_iUserID );
				
				SetBlockContinuityTouch();
			} else {
				if ( CCLConnect.Instance.IsOnline ) {
					return;
				}
				m_cSect.OnClickBlackButton( m_iUserID );
				SetBlockContinuityTouch();
			}
		}
		
		/// <summary>
		/// Swaps to the record page and hides the troop display; no m_bWaitConnect check, so this
		/// works while requests are pending.
		/// </summary>
		private void OnClickBattleRecordButton() {
			m_tMainPage.gameObject.SetActive( false );
			m_tBattleRecordPage.gameObject.SetActive( true );
			
			CTroopsUnitDisp.Instance.Display( false, false );	//unit&Name
		}
		private void OnClickBattleRecordBackButton() {
			m_tMainPage.gameObject.SetActive( true );
			m_tBattleRecordPage.gameObject.SetActive( false );
			
			// Restores the troop display at the same position used elsewhere.
			CTroopsUnitDisp.Instance.SetPosition( new Vector3( 0.0f, -105.0f, 0.0f ) );	//unit&Name
			CTroopsUnitDisp.Instance.Display( true, false );									//unit&Name
		}
		
		
		/*	Private Parameter.	*/
		int				m_iUserID;
		/// <summary>
		/// True when the local player follows this rival; set at tap time before any reply arrives.
		/// </summary>
		bool			m_bFollow;
		/// <summary>
		/// True when this rival follows the local player; only SetRivalData changes it.
		/// </summary>
		bool			m_bFollowed;
		bool			m_bPopupMode;			// Popup表示中Flag.
		bool			m_bWait_PopupOpen;		// Popup表示通信中Flag.
		bool			m_bWaitFollow;			// フォロー通信中Flag.
		bool			m_bWaitUnFollow;		// Unフォロー通信中Flag.
		bool			m_bWaitBlock;			// ブロック通信中Flag.
		/// <summary>
		/// Frames left during which taps are ignored; 0 means taps are allowed.
		/// </summary>
		int				m_iBlockContinuityTouch;// 連打防止用.
		
		// 作業用.
		CSect_PlayerPage							m_cSect;			// ライバルページのコントロールクラス.
		
		// UIパーツ.
		Transform									m_tUIRoot;			// 親.
		/// <summary>
		/// All UI fields from here on are filled once by GetUIParts.
		/// </summary>
		Transform									m_tMainPage;		// プロフィールページ.
		Transform									m_tBattleRecordPage;	// 対戦成績ページ.
		Transform									m_tWordChangePage;	// 一言変更ページ.
		Transform									m_tBackGround;		// 背景.
		Transform									m_tBackButton;		// バックボタン.
		Transform									m_tWordView;		// (ひとこと).
		Transform									m_tFollow;			// (フォロー).
		GameObject									m_gChangeButtonFaceIcon;		// gameObject of (表情変更ボタン).
		GameObject									m_gChangeButtonAnothername;		// gameObject of (リンク変更ボタン).
		GameObject									m_gChangeButtonWord;			// gameObject of (一言変更ボタン).
		UIButton									m_cFaceIconButton;			// かおボタン.
		UIButton									m_cFollowButton;			// フォローボタン.
		UIButton									m_cBlockButton;				// ブロックボタン.
		UIButton									m_cBattleRecordButton;		// 対戦成績ボタン.
		UIButton									m_cBattleRecordBackButton;	// (対戦成績)戻るボタン.
		UIButton									m_cBackButton;				// バックボタン.
		UILabel										m_cLabel_AnotherName;		// リンクテキスト.
		UILabel										m_cLabel_PlayerName;		// 名前テキスト.
		UILabel										m_cLabel_GodLevel;			// 神位テキスト.
		UISprite									m_cSprite_GodLevel;			// 神位アイコン画像.
		UILabel										m_cLabel_BattlePoint;		// 総合戦力テキスト.
		UILabel										m_cLabel_ID;				// ID テキスト.
		UILabel										m_cLabel_FollowNum;			// フォロー数テキスト.
		UILabel										m_cLabel_FollowerNum;		// フォロワー数テキスト.
		UILabel										m_cLabel_Word;				// 一言テキスト.
		UITexture									m_cFaceIconTexture;			// かお画像(ロード済)
		CUIGodRankIcon								m_cGodRankIcon;				// 神位アイコン.
		UILabel										m_cLabel_CountTotalWorldBattle;		// 対戦回数(世界).
		UILabel										m_cLabel_CountVictory;		// 対戦回数(勝).
		UILabel										m_cLabel_CurrentVictory;	// 連勝数(現在).
		UILabel										m_cLabel_MaxVictory;		// 連勝数(最高).
		UILabel										m_cLabel_CountFirstPlace;	// 1位獲得数.
		UILabel										m_cLabel_CountEventBattle;	// イベント戦回数.
		UILabel										m_cLabel_CountEventBattleWin;// イベント戦勝回数.
		UILabel										m_cLabel_MaxDailyRanking;	// デイリー戦最高位.
		UILabel										m_cLabel_CountDailyRankingWin;// デイリー戦勝数.
	}
}
