/*
 * Runs the quest theater overlay as a singleton MonoBehaviour that owns one controller for each UI
 * piece: system, mission, information and choice windows, the curtains, the blackboard, the skip
 * button and the talk windows. Each controller is built on first read and looks up its objects
 * under m_tUIRoot through CUITheater.Instance, so the singleton and its root must resolve before
 * any controller is touched. OnInitializePlayMaker resets and hides the pieces, and
 * OnFinalizePlayMaker hides the talk windows and releases the information windows. Update pumps
 * the mission window's queues every frame.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Ord.Client;
using Ord.Client.Render.UI;
using Ord.Client.Menu;

namespace Ord.Client.Render.UI.SharePanel
{
	//-----------------------------------------
	//	CUITheater
	//-----------------------------------------
	public class CUITheater : MonoBehaviour 
	{
		/// <summary>
		/// The UI_QuestTheater child, which every controller searches beneath; both Awake and the
		/// Instance getter assign it.
		/// </summary>
		public Transform m_tUIRoot;
		private CreateUIControll m_cCreateUIControll;//作成からの表示関連

		private GameObject m_cBlockCollider;			//受付範囲

		//定義
		private SystemWindowControll m_cSystemWindow;
		private InformationWindowControll m_cInformationWindow;
		private MissionWindowControll m_cMissionWindow;
		private ChoiceWindowControll m_cChoiceWindow;
		private SelectWindowControll m_cSelectWindow;
		private ArrowControll m_cArrowControll;			//暗転時の矢印

		//スキップボタン
		public class CSkipButton
		{
			public GameObject m_gObject;
			public GameObject GameObject{ get{ return m_gObject; } }
			public BoxCollider Collider{ get { if( m_gObject == null ) return null; return m_gObject.GetComponent<BoxCollider>(); } }
			public UIButton Button{ get { if( m_gObject == null ) return null; return m_gObject.GetComponent<UIButton>(); } }

			public void View( bool bView ) { m_gObject.SetActive( bView ); }
			public void ActivateCollider( bool active ) { Collider.enabled = active; }
			/// <summary>
			/// A button under an inactive parent counts as disabled, because the test uses
			/// activeInHierarchy and not activeSelf.
			/// </summary>
			public bool IsEnable()
			{
				if( GameObject == null ) return false;
				if( Collider == null ) return false;
				if( !GameObject.activeInHierarchy ) return false;
				return Collider.enabled;
			}
		};
		private CSkipButton m_cSkipButton;
		private GameObject m_gStoneTapTutorial;
		private TheaterModeControll m_cTheaterMode;
		private GameObject m_gBlackBoard;
		private OpekoSpriteControll m_cOpekoSprite;
		private SetTalkControll m_cSetTalk;
		private TalkWindowControll m_cTalkWindow;
		private TalkWindowControll_Opeko m_cTalkWindow_Opeko;



		/*　ここから下はそれぞれのプロパティ　*/
		private static CUITheater s_instance = null;
		/// <summary>
		/// Once Awake has run, s_instance is already set. Without it, the component is found
		/// through the menu manager's SharePartsPanel/Theater part, and only this first lookup
		/// switches the block collider off.
		/// </summary>
		public static CUITheater Instance 
		{
			get 
			{
				if ( s_instance == null )
				{
					s_instance = CMenuMan.Instance.GetGUIParts( "SharePartsPanel/Theater" ).GetComponent<CUITheater>();
					s_instance.m_tUIRoot = s_instance.transform.FindChild( "UI_QuestTheater" );

					//タッチブロック
					s_instance.SetBlockCollider( false );
				}
				return s_instance;
			}
		}

		//-----------------------------------------
		// 初回の処理
		//-----------------------------------------
		void Awake()
		{
			// The latest instance to wake replaces any earlier one.
			s_instance = this;
			m_tUIRoot = transform.FindChild( "UI_QuestTheater" );
		}
		void Start(){}

		//-----------------------------------------
		// 更新処理
		//-----------------------------------------
		void Update()
		{
			//ヒロインメッセージの更新
			MissionWindow.Update();
		}


		//-----------------------------------------
		// プレイメーカー初回処理
		//-----------------------------------------
		public void OnInitializePlayMaker()
		{
			//システムメッセージ消去
			SystemWindow.Clear();
			//ヒロインメッセージ消去
			MissionWindow.Clear();
			//インフォメーション
			InformationWindow.Initialize();
			//黒板消去
			ViewBlackBoard( false, 1000, 0.0f );
			//選択肢を隠す
			ChoiceWindow.Close();
			//映画モードを隠す
			TheaterMode.Play( false, false );
			//オペコを隠す
			OpekoSprite.View( false );
			OpekoSprite.ViewBase( false );
			OpekoSprite.ViewParts( false );
			//フェースオブジェクトを隠す
			CreateUI.AllClear();
			//オペコ用の会話Windowを隠す
			TalkWindow_Opeko.ViewFaceIcon(false, false);
		}
		//-----------------------------------------
		//  プレイメーカー終了処理
		//-----------------------------------------
		public void OnFinalizePlayMaker()
		{
			//会話Windowを隠す
			TalkWindow.View( false );
			TalkWindow_Opeko.View(false);
			//オペコを隠す
			OpekoSprite.View( false );
			//インフォメーション
			InformationWindow.Clear();
		}

		//-----------------------------------------
		//カットイン表示
		//-----------------------------------------
		public void View( bool bView )
		{ gameObject.SetActive( bView ); }

		//-----------------------------------------
		//フェースオブジェクトプロパティ
		//-----------------------------------------
		public CreateUIControll CreateUI
		{ 
			// Built and initialized on first read, then reused for the life of this component.
			get 
			{
				if( m_cCreateUIControll == null )
				{
					//初めて呼び出されたら読み込む。
					m_cCreateUIControll = new CreateUIControll();
					m_cCreateUIControll.Initialize();
				}
				return m_cCreateUIControll;
			}
		}

		//-----------------------------------------
		//タッチ受付、ブロッククライダーのプロパティ
		//-----------------------------------------
		private GameObject BlockCollider
		{ 
			get 
			{
				// Uses Instance.m_tUIRoot rather than this object's own root, and caches the
				// result after the first lookup.
				if( m_cBlockCollider == null )
				{
					Transform t = ( Instance.m_tUIRoot.FindChild( "BlockCollider" ));
					m_cBlockCollider = t.gameObject;
				}
				return m_cBlockCollider;
			}
		}
		/// <summary>
		/// Turns the touch-blocking collider object on or off.
		/// </summary>
		public void SetBlockCollider( bool bActive )
		{ BlockCollider.SetActive( bActive ); }

		//-----------------------------------------
		//システムウィンドウのプロパティ
		//-----------------------------------------
		public SystemWindowControll SystemWindow
		{ get { if( m_cSystemWindow == null ){ m_cSystemWindow = new SystemWindowControll(); m_cSystemWindow.Clear(); } return m_cSystemWindow; } }

		//-----------------------------------------
		//情報メッセージウィンドウのプロパティ
		//-----------------------------------------
		public InformationWindowControll InformationWindow
		{ get { if( m_cInformationWindow == null ){ m_cInformationWindow = new InformationWindowControll(); m_cInformationWindow.Initialize(); } return m_cInformationWindow; } }

		//-----------------------------------------
		//ヒロインメッセージウィンドウのプロパティ
		//-----------------------------------------
		public MissionWindowControll MissionWindow
		{ get{ if( m_cMissionWindow == null ){ m_cMissionWindow = new MissionWindowControll(); m_cMissionWindow.Clear(); } return m_cMissionWindow; } }

		//-----------------------------------------
		//選択肢のプロパティ
		//-----------------------------------------
		public ChoiceWindowControll ChoiceWindow
		{ get { if( m_cChoiceWindow == null ){ m_cChoiceWindow = new ChoiceWindowControll(); m_cChoiceWindow.Initialize(); } return m_cChoiceWindow; } }

		/// <summary>
		/// Unlike the others, this controller gets no initialization call on creation.
		/// </summary>
		public SelectWindowControll SelectWindow
		{ get { if( m_cSelectWindow == null ){ m_cSelectWindow = new SelectWindowControll(); } return m_cSelectWindow; } }

		public ArrowControll Arrow
		{ get { if( m_cArrowControll == null ){ m_cArrowControll = new ArrowControll(); m_cArrowControll.Initialize();} return m_cArrowControll; } }

		//-----------------------------------------
		// スキップボタン
		//-----------------------------------------
		public CSkipButton SkipButton
		{
			get
			{
				// The button object is resolved from SkipButtonPanel/SkipButton once and then
				// kept.
				if( m_cSkipButton == null )
				{
					m_cSkipButton = new CSkipButton();
					m_cSkipButton.m_gObject = m_tUIRoot.FindChild( "SkipButtonPanel/SkipButton" ).gameObject;
				}
				return m_cSkipButton;
			}
		}

		//-----------------------------------------
		//ストーンタップチュートリアルプロパティ
		//-----------------------------------------
		public void OpenStoneTapTutorial( bool bOpen, bool bCheckSummon, bool bCheckSkill )
		{
			// Closing destroys the clone and forgets it, so the next open makes a new one. Opening
			// clones the StoneTapUIController template only if no clone exists, then parents it to
			// the quest theater and sets its local scale back to 1. The summon and skill flags are
			// copied on every open, including when the clone is reused.
			if( !bOpen )
			{
				if( m_gStoneTapTutorial != null )
				{
					UnityEngine.Object.Destroy( m_gStoneTapTutorial );
					m_gStoneTapTutorial = null;
				}
			}
			else
			{
				if( m_gStoneTapTutorial == null ){ m_gStoneTapTutorial = GameObject.Instantiate( CMenuMan.Instance.QuestTheater.transform.FindChild( "CreateUI/StoneTapUIController" ).gameObject ) as GameObject;}

				m_gStoneTapTutorial.SetActive( true );
				m_gStoneTapTutorial.transform.parent = CMenuMan.Instance.QuestTheater.transform;
				m_gStoneTapTutorial.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

				//アイコンの点滅判定を設定。
				m_gStoneTapTutorial.GetComponent<CStoneTapUIController>().m_bCheckSummon = bCheckSummon;
				m_gStoneTapTutorial.GetComponent<CStoneTapUIController>().m_bCheckSkill = bCheckSkill;
			}
		
		}

		//-----------------------------------------
		//映画モードプロパティ
		//-----------------------------------------
		public TheaterModeControll TheaterMode
		{
			get{ if( m_cTheaterMode == null ){ m_cTheaterMode = new TheaterModeControll(); m_cTheaterMode.Initialize(); } return m_cTheaterMode;}
		}

		//-----------------------------------------
		//黒板表示プロパティ
		//-----------------------------------------
		private GameObject BlackBoard
		{
			get { if( m_gBlackBoard == null ){ m_gBlackBoard = ( m_tUIRoot.FindChild( "BlackBoard" )).gameObject; } return m_gBlackBoard; }
		}

		public OpekoSpriteControll OpekoSprite
		{ get { if( m_cOpekoSprite == null ){ m_cOpekoSprite = new OpekoSpriteControll(); m_cOpekoSprite.Initialize();} return m_cOpekoSprite; } }

		public SetTalkControll SetTalk
		{ get { if( m_cSetTalk == null ){ m_cSetTalk = new SetTalkControll(); m_cSetTalk.Initialize(); } return m_cSetTalk; } }

		//-----------------------------------------
		//ヒロインメッセージウィンドウのプロパティ
		//-----------------------------------------
		public TalkWindowControll TalkWindow
		{ get{ if( m_cTalkWindow == null ){ m_cTalkWindow = new TalkWindowControll(); m_cTalkWindow.Initialize(); } return m_cTalkWindow; } }

		//-----------------------------------------
		//オペコ用ヒロインメッセージウィンドウのプロパティ
		//-----------------------------------------
		public TalkWindowControll_Opeko TalkWindow_Opeko
		{ get{ if( m_cTalkWindow_Opeko == null ){ m_cTalkWindow_Opeko = new TalkWindowControll_Opeko(); m_cTalkWindow_Opeko.Initialize(); } return m_cTalkWindow_Opeko; } }

		//-----------------------------------------
		//黒板表示プロパティ
		//-----------------------------------------
		public void ViewBlackBoard( bool bView, int iSize, float fPosY )
		{
			// iSize sets the sprite's height, and fPosY replaces only the y of the local position.
			BlackBoard.SetActive( bView );
			BlackBoard.GetComponent<UISprite>().height = iSize;
			BlackBoard.transform.localPosition = new Vector3( BlackBoard.transform.localPosition.x, fPosY, BlackBoard.transform.localPosition.z );
		}
	}

	//-----------------------------------------
	//　映画モード
	//-----------------------------------------
	public class TheaterModeControll
	{
		//映画モードの幕
		TweenPosition m_cCurtainTopTween;
		TweenPosition m_cCurtainBottomTween;

		/// <summary>
		/// Both curtain containers are switched on here, so their tweens can run whatever state
		/// they were left in.
		/// </summary>
		public void Initialize()
		{
			m_cCurtainTopTween = CUITheater.Instance.m_tUIRoot.FindChild("TopCurtainContainer").GetComponent<TweenPosition>();
			m_cCurtainBottomTween = CUITheater.Instance.m_tUIRoot.FindChild("BottomCurtainContainer").GetComponent<TweenPosition>();

				//ゲーム画面に戻ってきた時の保険
			m_cCurtainBottomTween.gameObject.SetActive(true);
			m_cCurtainTopTween.gameObject.SetActive(true);
		}

		//幕の開閉。
		public void Play( bool b_playTop, bool b_playBottom )
		{
			// Each curtain is handled on its own: true plays its tween forward and false plays it
			// in reverse.
			if( b_playTop )
				m_cCurtainTopTween.PlayForward();
			else
				m_cCurtainTopTween.PlayReverse();

			if( b_playBottom )
				m_cCurtainBottomTween.PlayForward();
			else
				m_cCurtainBottomTween.PlayReverse();
		}
	}

	//-----------------------------------------
	//　システムウィンドウ基礎
	//-----------------------------------------
	public class SystemWindowControll_Base
	{
		/// <summary>
		/// Public so the subclass can assign it before calling base.Clear.
		/// </summary>
		public Transform m_tRoot;
		private Transform m_tBackAdd1;
		private Transform m_tBackAdd2;
		private Transform m_tBackAdd3;
		private Transform m_tBack;
		private Transform m_tLabel;

		/// <summary>
		/// The root is looked up only when unset, but the children are found again on every call,
		/// and the label is emptied.
		/// </summary>
		virtual public void Clear()
		{
			//ルート
			if( m_tRoot == null ){ m_tRoot = CUITheater.Instance.m_tUIRoot.FindChild( "SystemWindow" ); }
			m_tBackAdd1 = m_tRoot.transform.FindChild( "Back_Add1" );
			m_tBackAdd2 = m_tRoot.transform.FindChild( "Back_Add2" );
			m_tBackAdd3 = m_tRoot.transform.FindChild( "Back_Add3" );
			m_tBack = m_tRoot.transform.FindChild( "Back" );
			m_tLabel = m_tRoot.transform.FindChild( "Text" );

			//初期化
			m_tLabel.GetComponent<UILabel>().text = string.Empty;
		}
		virtual public void View( bool bView )
		{
			//表示非表示
			m_tRoot.gameObject.SetActive( bView );
		}

		/// <summary>
		/// Each tween is started with PlayForward and then rewound by ResetToBeginning, so it is
		/// enabled and runs from its start. Index [1] takes the second component of that type, so
		/// each of those objects must carry at least two.
		/// </summary>
		virtual public void Set( string sText )
		{
			//文字設定
			m_tLabel.GetComponent<UILabel>().text = sText;

			m_tBackAdd1.GetComponent<TweenColor>().PlayForward();
			m_tBackAdd1.GetComponent<TweenColor>().ResetToBeginning();
			m_tBackAdd1.GetComponents<TweenScale>()[1].PlayForward();
			m_tBackAdd1.GetComponents<TweenScale>()[1].ResetToBeginning();
			
			m_tBackAdd2.GetComponent<TweenColor>().PlayForward();
			m_tBackAdd2.GetComponent<TweenColor>().ResetToBeginning();
			m_tBackAdd2.GetComponents<TweenScale>()[1].PlayForward();
			m_tBackAdd2.GetComponents<TweenScale>()[1].ResetToBeginning();
			
			m_tBackAdd3.GetComponent<TweenColor>().PlayForward();
			m_tBackAdd3.GetComponent<TweenColor>().ResetToBeginning();
			m_tBackAdd3.GetComponents<TweenScale>()[1].PlayForward();
			m_tBackAdd3.GetComponents<TweenScale>()[1].ResetToBeginning();

			m_tBack.GetComponents<TweenAlpha>()[1].PlayForward();
			m_tBack.GetComponents<TweenAlpha>()[1].ResetToBeginning();
			m_tBack.GetComponent<TweenScale>().PlayForward();
			m_tBack.GetComponent<TweenScale>().ResetToBeginning();
			
			m_tLabel.GetComponents<TweenAlpha>()[1].PlayForward();
			m_tLabel.GetComponents<TweenAlpha>()[1].ResetToBeginning();
			m_tLabel.GetComponent<TweenScale>().PlayForward();
			m_tLabel.GetComponent<TweenScale>().ResetToBeginning();
		}
	}

	//-----------------------------------------
	// システムメッセージ
	//-----------------------------------------
	
	// システムウィンドウ
	public class SystemWindowControll : SystemWindowControll_Base
	{
		private UILabel m_cCountDown;					//カウントダウン
		private GameObject m_gMissionClearStamp;		//ミッションスタンプ

		/// <summary>
		/// The root is reassigned on every call, so the base class's null check never applies here.
		/// </summary>
		public override void Clear()
		{
			//ルート
			m_tRoot = CUITheater.Instance.m_tUIRoot.FindChild( "SystemWindow" );
			base.Clear();

			m_cCountDown = m_tRoot.transform.FindChild( "Back/Countdown" ).GetComponent<UILabel>();
			m_gMissionClearStamp = m_tRoot.transform.FindChild( "MissionClearStamp" ).gameObject;
		}
		/// <summary>
		/// The stamp is hidden and rewound each time, including when the window is shown.
		/// </summary>
		public override void View( bool bView )
		{
			//基礎クラスのViewを呼ぶ
			base.View( bView );

			//スタンプの初期化
			ViewStamp( false );
		}

		//カウントダウン
		public void SetCountdown( float fTime )
		{ 
			//文字設定
			if( fTime >= 10.0f )
				m_cCountDown.text = ((int)fTime).ToString();
			else if( fTime > 5.0f )
				m_cCountDown.text = fTime.ToString( "f1" );
			else
				m_cCountDown.text = "[ffd900]" + fTime.ToString( "f1" ) + "[-]";
		}
		/// <summary>
		/// Hides or shows only the countdown label; the rest of the window is unaffected.
		/// </summary>
		public void ViewCountdown( bool bView )
		{ m_cCountDown.enabled = bView; }

		//----------------------------
		//ミッションスタンプ
		//----------------------------
		public void ViewStamp( bool bView )
		{
			//基本初期化
			if( !bView )
			{
				m_gMissionClearStamp.SetActive( false );

				TweenScale[] ScaleList = m_gMissionClearStamp.GetComponents<TweenScale>();
				foreach( TweenScale Tween in ScaleList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				TweenAlpha[] AlphaList = m_gMissionClearStamp.GetComponents<TweenAlpha>();
				foreach( TweenAlpha Tween in AlphaList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				
				TweenAlpha[] Add_AlphaList = m_gMissionClearStamp.transform.FindChild( "MissionClearStamp_Add" ).GetComponents<TweenAlpha>();
				foreach( TweenAlpha Tween in Add_AlphaList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				TweenScale[] Add_ScaleList = m_gMissionClearStamp.transform.FindChild( "MissionClearStamp_Add" ).GetComponents<TweenScale>();
				foreach( TweenScale Tween in Add_ScaleList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				TweenColor[] Add_ColorList = m_gMissionClearStamp.transform.FindChild( "MissionClearStamp_Add" ).GetComponents<TweenColor>();
				foreach( TweenColor Tween in Add_ColorList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				
				TweenAlpha[] Add2_AlphaList = m_gMissionClearStamp.transform.FindChild( "MissionClearStamp_Add2" ).GetComponents<TweenAlpha>();
				foreach( TweenAlpha Tween in Add2_AlphaList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				TweenScale[] Add2_ScaleList = m_gMissionClearStamp.transform.FindChild( "MissionClearStamp_Add2" ).GetComponents<TweenScale>();
				foreach( TweenScale Tween in Add2_ScaleList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
				TweenColor[] Add2_ColorList = m_gMissionClearStamp.transform.FindChild( "MissionClearStamp_Add2" ).GetComponents<TweenColor>();
				foreach( TweenColor Tween in Add2_ColorList )
				{
					Tween.tweenFactor = 0.0f;
					Tween.ResetToBeginning();
					Tween.enabled = true;
				}
				
			}
			if( bView )
				m_gMissionClearStamp.SetActive( true );

		}
	}

	//-----------------------------------------
	//　ミッションウィンドウ
	//-----------------------------------------
	public class MissionWindowControll
	{
		//待ち行列。
		private Queue<MissionData> m_QueueMainMission;
		private Queue<MissionData> m_QueueBonusMission;
	
		//各ウィンドウ
		private Transform m_tMainMissionStart;
		private Transform m_tMainMissionClear;
		private Transform m_tBonusMissionClear;

		/// <summary>
		/// The two queues are independent: a bonus notice can appear while a main one is still up.
		/// </summary>
		public void Update()
		{
			if( m_QueueMainMission.Count != 0 )
			{
				if( isActiveMainMissionClear() == false )
				{
					MissionData data = m_QueueMainMission.Dequeue();
					string name = data.name;
					string battlepoint = data.battlePointText;
					this.SetMainMissionClearText( name );
					this.SetMainMissionClearBattlePointText( battlepoint );
					this.ViewMainMissionClear( true );
				}
			}

			if( m_QueueBonusMission.Count != 0 )
			{
				if( isActiveBonusMissionClear() == false )
				{
					MissionData data = m_QueueBonusMission.Dequeue();
					string name = data.name;
					this.SetBonusMissionClearText( name );
					this.ViewBonusMissionClear( true );
				}
			}
		}

		//表示チェック。
		private bool isActiveBonusMissionClear()
		{
			if( m_tBonusMissionClear.gameObject.activeSelf == true ) return true;
			return false;
		}
		private bool isActiveMainMissionClear()
		{
			if( m_tMainMissionClear.gameObject.activeSelf == true ) return true;
			return false;
		}
		private bool isActiveMainMissionStart()
		{
			if( m_tMainMissionStart.gameObject.activeSelf == true ) return true;
			return false;
		}
		/// <summary>
		/// True while anything is queued or any of the three mission windows is active, so callers
		/// can wait for all notices to finish.
		/// </summary>
		public bool isWorking()
		{
			if( m_QueueMainMission.Count != 0 ) return true;
			if( m_QueueBonusMission.Count != 0 ) return true;
			if( isActiveMainMissionStart() == true ) return true;
			if( isActiveMainMissionClear() == true ) return true;
			if( isActiveBonusMissionClear() == true ) return true;
			return false;
		}

		//表示依頼
		public void RequestViewMainMissionClear( MissionData mission )
		{
			CLogMan.Log( "RequestViewMainMissionClear:" + mission.name );
			m_QueueMainMission.Enqueue( mission );
		}
		public void RequestViewBonusMissionClear( MissionData mission )
		{
			CLogMan.Log( "RequestBonusMainMissionClear:" + mission.name );
			m_QueueBonusMission.Enqueue( mission );
		}

		//表示
		public void ViewMainMissionStart           ( bool bView ){ m_tMainMissionStart.gameObject.SetActive( bView ); }
		public void ViewMainMissionClear           ( bool bView ){ m_tMainMissionClear.gameObject.SetActive( bView ); }
		public void ViewBonusMissionClear          ( bool bView ){ m_tBonusMissionClear.gameObject.SetActive( bView ); }
		/// <summary>
		/// The Text and TeamBP labels are found again on each call.
		/// </summary>
		public void SetMainMissionStartText        ( string sText ){ m_tMainMissionStart    .FindChild( "Text" ).GetComponent<UILabel>().text = sText; }
		public void SetMainMissionClearText        ( string sText ){ m_tMainMissionClear    .FindChild( "Text" ).GetComponent<UILabel>().text = sText; }
		public void SetMainMissionClearBattlePointText ( string sBattlePoint ){ m_tMainMissionClear.FindChild("TeamBP").GetComponent<UILabel>().text = sBattlePoint; }


		public void SetBonusMissionClearText       ( string sText ){ m_tBonusMissionClear   .FindChild( "Text" ).GetComponent<UILabel>().text = sText; }

		//初期化
		public void Clear()
		{
			m_QueueMainMission  = new Queue<MissionData>();
			m_QueueBonusMission = new Queue<MissionData>();

			CUITheater.Instance.m_tUIRoot.FindChild( "MissionWindow" ).gameObject.SetActive( false );

			//UIウィンドウ
			this.m_tMainMissionStart = CUITheater.Instance.m_tUIRoot.FindChild( "MainMissionStart" );
			this.m_tMainMissionClear = CUITheater.Instance.m_tUIRoot.FindChild( "MainMissionCLEAR" );
			this.m_tBonusMissionClear = CUITheater.Instance.m_tUIRoot.FindChild( "MissionBonusCLEAR" );
			this.ViewMainMissionStart( false );
			this.ViewMainMissionClear( false );
			this.ViewBonusMissionClear( false );
		}
		/// <summary>
		/// Update reads only name and battlePointText; score is not used in this file.
		/// </summary>
		public struct MissionData
		{
			public string name;
			public string battlePointText;
			public int score;
		};
	}

	//-----------------------------------------
	// インフォメーション
	//-----------------------------------------
	public class InformationWindowControll
	{
		//定義
		class InformationWindow
		{
			//UI
			Transform                  m_tRoot;
			UILabel                    m_cLabel;		//文字表示用

			List<TweenPosition> m_cTweenPositions;

			public void SetUIRoot( Transform t )
			{
				//UIRoot
				m_tRoot = t;

				//文字表示用
				m_cLabel = m_tRoot.FindChild( "Text" ).GetComponent<UILabel>();

				//位置調整用
				m_cTweenPositions = new List<TweenPosition>();
				foreach( TweenPosition p in m_tRoot.GetComponents<TweenPosition>() )
				{
					if( p.duration == 0.0f ) 
					{
						p.enabled = false;
						continue;
					}
					m_cTweenPositions.Add( p );
				}
			}

			//文字設定
			public void SetText( string s)
			{
				m_cLabel.text = s;
			}

			//閉じる
			public void Close()
			{
				m_tRoot.gameObject.SetActive( false );
			}
			
			//開く
			public void Open()
			{
				m_tRoot.gameObject.SetActive( true );

				//移動らしきものをやっておく。
				PlayTween();
			}

			//仮つまるところのアニメーション
			public void PlayTween()
			{
				foreach( TweenPosition p in m_cTweenPositions )
				{
					if( p.duration == 0.0f ) continue;

					p.tweenFactor = 0.0f;

					//取り合えず戻す。汎用で良いと思われ。
					p.ResetToBeginning();
					p.PlayForward();
				}
			}
		}

		//UIRoot
		Transform m_tRoot;
		InformationWindow[] m_cWindows;
		/// <summary>
		/// With a count of 1, only id 0 is valid. Add and Remove reject 1 and above, but a negative
		/// id passes their check and reaches the array index.
		/// </summary>
		private int INFORMATION_WINDOW_NUM = 1;

		/// <summary>
		/// Builds the window array, closes window 0, and then shows the container, so the container
		/// is visible while its window is hidden.
		/// </summary>
		public void Initialize()
		{
			//UIRoot
			m_tRoot = CUITheater.Instance.m_tUIRoot.FindChild( "InformationWindow" );

			//ウィンドウ
			m_cWindows = new InformationWindow[INFORMATION_WINDOW_NUM];
			for( int i = 0; i < INFORMATION_WINDOW_NUM; ++i )
			{
				m_cWindows[i] = new InformationWindow();
			}
			m_cWindows[0].SetUIRoot( m_tRoot.FindChild( "Window" ) );
			m_cWindows[0].Close ();
		
			View( true );
		}

		/// <summary>
		/// Nulls every window and the array, so Add and Remove need Initialize again afterwards.
		/// </summary>
		public void Clear()
		{
			for( int i = 0; i < INFORMATION_WINDOW_NUM; ++i )
			{		
				m_cWindows[i] = null;
			}
			m_cWindows = null;
		}

		public void View( bool bView )
		{
			m_tRoot.gameObject.SetActive( bView );
		}

		//登録・表示
		public void Add( string text, int id )
		{
			if( id >= INFORMATION_WINDOW_NUM )
			{
				CLogMan.Log( "不正な制御番号：" + id.ToString () );
				return;
			}
			m_cWindows[id].SetText (text);
			m_cWindows[id].Open ();
		}

		//削除
		public void Remove( int id )
		{
			if( id >= INFORMATION_WINDOW_NUM )
			{
				CLogMan.Log( "不正な制御番号：" + id.ToString () );
				return;
			}
			m_cWindows[id].Close ();
		}
	}

	//-----------------------------------------
	// 選択肢
	//-----------------------------------------
	public class ChoiceWindowControll
	{
		//定義
		private GameObject m_gChoice;
		private GameObject m_gYes;
		private GameObject m_gNo;

		/// <summary>
		/// Finds the objects only once; later calls do nothing.
		/// </summary>
		public void Initialize()
		{
			if( m_gChoice == null )
			{
				m_gChoice = CUITheater.Instance.m_tUIRoot.FindChild( "ChooseYesNo" ).gameObject;
				m_gYes = m_gChoice.transform.FindChild("Yes_Frame").gameObject;
				m_gNo = m_gChoice.transform.FindChild("No_Frame").gameObject;
			}
		}
	
		/// <summary>
		/// Exactly two entries are required, though the strings themselves are not used here. Each
		/// button's click list is cleared before the quest manager's OnClickYes or OnClickNo is
		/// added, so opening again does not stack handlers. A UIButton is added when the frame has
		/// none.
		/// </summary>
		public void Open(string[] Selectors)
		{
			if (Selectors.Length != 2)
			{
				CLogMan.Log("Error!　不正な引数");
				return;
			}
			m_gChoice.SetActive(true);

			//UIボタンにハンドラを設定。
			UIButton btn;
			if (m_gYes.GetComponent<UIButton>()) { btn = m_gYes.GetComponent<UIButton>(); } else { btn = m_gYes.AddComponent<UIButton>(); }
			btn.onClick.Clear();
			btn.onClick.Add(new EventDelegate(CQuestMan.Instance,"OnClickYes"));

			if (m_gNo.GetComponent<UIButton>()) { btn = m_gNo.GetComponent<UIButton>(); } else { btn = m_gNo.AddComponent<UIButton>(); }
			btn.onClick.Clear();
			btn.onClick.Add(new EventDelegate(CQuestMan.Instance, "OnClickNo"));
		}
		
		public void Close()
		{
			m_gChoice.SetActive(false);
		}
	}
}
