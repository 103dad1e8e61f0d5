/*
 * Shows the event battle list. Awake caches the child objects, scroll view, scrollbar, Rematch
 * panel and a score-to-icon table, and InitEventButton rebuilds one button per listed event from a
 * hidden template. Each CEventBattleModeButton sends its clicks to EventBattle, Group, Help,
 * Ranking or ScoreBestPoint3 on this object. EventBattle waits for the Lobi approval callback,
 * hides the children and fades out while Update pulls the camera in, and FadeComp then raises
 * m_bGoEventBattle; Group only raises m_bGoGroupSect. Ranking starts a request that Update
 * watches, and the ranking panel opens once CCLConnect's IsOnline drops with no error set.
 */
using UnityEngine;
using System.Collections;
using Ord.Client.Render.UI.SharePanel;
using System.Collections.Generic;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Client.PlayerData;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	public class CEventBattleMode : MonoBehaviour
	{
		// ----------------------------------------- Publicな変数

		// 各種使うイベントの時間
		public int HideRankingHour = 0;
		/// <summary>
		/// Raised by FadeComp once the fade ends and cleared by InitEventButton; this class only
		/// writes it.
		/// </summary>
		[HideInInspector]
		public bool	m_bGoEventBattle = false;
		/// <summary>
		/// Raised by Group and cleared by InitEventButton; this class only writes it.
		/// </summary>
		[HideInInspector]
		public bool	m_bGoGroupSect = false;

		// ----------------------------------------- Private変数

		// 子
		private GameObject[]	m_aryoChild = null;

		// ボタンテンプレート
		private GameObject		m_oTempEventButton = null;

		// イベントボタン
		private GameObject[]	m_aryoEventButton = null;

		// ボタンの親
		private Transform	m_tEventButtonParent = null;

		// ボタン用グリッド
		private UIGrid		m_cGridEventButton = null;

		// ボタン用スクロールビュー
		private UIScrollView	m_cViewEventButton = null;

		//取得したイベントデータ
		private CEventBattleData	m_cEventData = null;

		//バトルイベントのスクロールバー
		private	UIScrollBar	m_cScrbarEventButton = null;

		// 評価のUI表示で使用する、獲得想定ポイントが達したらランク表示変更する情報のDictionary
		private	Dictionary<float, string> m_dicEventPoint = null;

		//カメラが移動中かどうか
		private	bool	m_bCameraAction = false;

		//ランキング通信してるかどうか、防止用
		private	bool	m_bConnectRanking = false;

		//ランキング開いているかどうか
		[HideInInspector]
		public	bool	m_bRankingDisp = false;

		//ランキングを戻ってきた
		[HideInInspector]
		public	bool	m_bRankingBack	= false;

		// Rematch/Score_Detailsセクションのオブジェクト
		private GameObject m_oRematch = null;

		//お知らせ用のURL
		private const string INFOMATIONURL			= "https://info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_EN		= "https://en.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_TW		= "https://tw.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_DE		= "https://de.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_ES		= "https://es.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_FR		= "https://fr.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_KR		= "https://kr.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_PT		= "https://pt.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_RU		= "https://ru.info.example/information/detail/?information_id=";
		private const string INFOMATIONURL_TH		= "https://th.info.example/information/detail/?information_id=";

		// Lobi承認ウィンドウの完了フラグ
		private bool m_bLobiApproval = false;

		// 自分のランキングの順位
		private int m_iMyRank = 0;

		// フィールド表示情報
		private FieldMode m_eFieldMode;

		// バトルイベントのイベント毎の固有IDを保存しておく
		public static int s_eventID = 1;

		/// <summary>
		/// WebViewController
		/// </summary>
		private CWebViewController WebViewController = null;

		// ----------------------------------------- パブリックメソッド

		//バトルする
		public void EventBattle(CEventBattleData.cEventData eventData)
		{
			// SE再生
			CSoundMan.Play("SE_c_0002");

			//フィールドモード保存しとく
			CMenuMan.Instance.FieldMode = eventData.FieldMode;

			//BtlFui180準拠
			s_eventID = eventData.ID;

			//バトルにいく
			StartCoroutine(coEventBattleAct());

			CMenuMan.Instance.ViewController.SetCameraDistanceMin(10);
		}

		/// <summary>
		/// Runs the battle start sequence: it waits frame by frame until CallBackApprovalWindow
		/// sets m_bLobiApproval, hides every cached child, waits 0.5 s, starts a 0.2 s fade-out
		/// that calls FadeComp on this object, and turns on the camera approach in Update.
		/// </summary>
		public IEnumerator coEventBattleAct()
		{
			// Reset first so that an approval from an earlier run cannot skip the wait.
			m_bLobiApproval = false;

			CheckLobiApproval();

			// There is no timeout, so if the approval callback never fires the sequence stays
			// here.
			while(m_bLobiApproval == false)		{	yield return null;	}

			//フラグ立てて子を消す
			foreach( GameObject obj in m_aryoChild )
			{
				obj.SetActive( false );
			}

			yield return new WaitForSeconds( 0.5f );

			CFadeManager.FadeOut( 0.2f, gameObject, "FadeComp" );

			//カメラ移動ON
			m_bCameraAction = true;

			// SE
			CSoundMan.Play("SE_c_0007");
		}

		public void CheckLobiApproval( )
		{
			CLobiRecController.Instance.OpenApprovalWindow( CallBackApprovalWindow );
		}

		/// <summary>
		/// Passed to OpenApprovalWindow; setting the flag releases the wait loop in
		/// coEventBattleAct.
		/// </summary>
		public void CallBackApprovalWindow()
		{
			m_bLobiApproval = true;
		}

		/// <summary>
		/// Fade-out callback named in coEventBattleAct; it stops the per-frame camera approach and
		/// raises m_bGoEventBattle.
		/// </summary>
		public void FadeComp()
		{
			//カメラ移動ストップ
			m_bCameraAction = false;

			//フラグ立てるだけ
			m_bGoEventBattle = true;

		}

		/// <summary>
		/// ヘルプ
		/// </summary>
		public void Help(CEventBattleData.cEventData eventData)
		{
			// SE再生
			CSoundMan.Play("SE_c_0002");

			string url = string.Empty;
			// Picks the info page base from the saved region; a region not listed leaves url
			// empty, so only the number and slash remain.
			switch( (eKpiRegion)CLocalSaveData.GetRegion() )
			{
			case eKpiRegion.DE:
				url			= INFOMATIONURL_DE;
				break;
			case eKpiRegion.EN:
				url			= INFOMATIONURL_EN;
				break;
			case eKpiRegion.ES:		//ESと同じ
				url 		= INFOMATIONURL_ES;
				break;
			case eKpiRegion.FR:
				url			= INFOMATIONURL_FR;
				break;
			case eKpiRegion.JA:
				url			= INFOMATIONURL;
				break;
			case eKpiRegion.KR:
				url			= INFOMATIONURL_KR;
				break;
			case eKpiRegion.PT:
				url			= INFOMATIONURL_PT;
				break;
			case eKpiRegion.RU:
				url			= INFOMATIONURL_RU;
				break;
			case eKpiRegion.TH:
				url 		= INFOMATIONURL_TH;
				break;
			case eKpiRegion.TW:
				url			= INFOMATIONURL_TW;
				break;
			}
			// For example, InfoNo 42 appends "42/" to the base.
			url	= url + eventData.InfoNo.ToString() + "/";

			// OpenWebView must run first because it finds the controller if needed, initialises it
			// and hooks WebViewClose.
			OpenWebView();
			WebViewController.OpenWebView( url );
		}

		/// <summary>
		/// グループ入力ページへ
		/// </summary>
		public void Group(CEventBattleData.cEventData eventData)
		{
			// SE再生
			CSoundMan.Play("SE_c_0002");

			//フィールドモード保存しとく
			CMenuMan.Instance.FieldMode = eventData.FieldMode;

			//BtlFui180に変えたので
			s_eventID = eventData.ID;

			//フラグ立てるだけ
			m_bGoGroupSect = true;
		}

		/// <summary>
		/// Keeps the rank and field mode because RankingOpen uses them later, when Update sees the
		/// request finish; m_bConnectRanking is the flag Update waits on.
		/// </summary>
		public void Ranking(CEventBattleData.cEventData eventData)
		{
			//自分のランクを保持しておく
			m_iMyRank = eventData.MyRank;

			//先にフィールドモードを入れておく
			m_eFieldMode = eventData.FieldMode;

			//通信開始
			CCLConnect.Instance.ConnectEventBattleRanking( eventData.ID );

			//フラグONだけ
			m_bConnectRanking = true;
		}

		// 3ゲームバッテルイベントのスコア画面
		public void ScoreBestPoint3(CEventBattleData.cEventData eventData)
		{
			// SE再生
			CSoundMan.Play("SE_c_0002");

			// Rematch/Score_Detailsセクションの表示
			m_oRematch.SetActive( true );
			// Best3 is shown and Best5 hidden, since this method fills only three scores.
			m_oRematch.transform.FindChild( "Total_Point/Best_Point/Best3" ).gameObject.SetActive( true );
			m_oRematch.transform.FindChild( "Total_Point/Best_Point/Best5" ).gameObject.SetActive( false );

			// スコアの表示
			m_oRematch.transform.FindChild( "Total_Point/Best_Point/Best3/Rank1/Point" ).GetComponent<UILabel>().text = eventData.MyScoreDetails[0].ToString();
			m_oRematch.transform.FindChild( "Total_Point/Best_Point/Best3/Rank2/Point" ).GetComponent<UILabel>().text = eventData.MyScoreDetails[1].ToString();
			m_oRematch.transform.FindChild( "Total_Point/Best_Point/Best3/Rank3/Point" ).GetComponent<UILabel>().text = eventData.MyScoreDetails[2].ToString();

			// MyScoreDetails must hold at least three entries; the total is their sum, for example
			// 300 + 250 + 200 = 750.
			int scoreTotal = eventData.MyScoreDetails[0] + eventData.MyScoreDetails[1] + eventData.MyScoreDetails[2];

			// 評価の取得
			string evaluation = "C";
			// evaluation starts at "C" (master ID 1 is left out of the table). It ends as the icon
			// of the last key, in the dictionary's enumeration order, that the total reaches.
			foreach( float key in m_dicEventPoint.Keys )
			{
				if( scoreTotal >= key)
				{
					evaluation = m_dicEventPoint[key];
				}
			}

			// The sprite name is "Evaluation_" followed by that icon string.
			m_oRematch.transform.FindChild( "Evaluation/Evaluation" ).GetComponent<UISprite>().spriteName = ("Evaluation_" + evaluation);

			// 獲得想定ポイントの表示
			int[] nums = new int[5];
			// Splits the total into five decimal digits, highest first: 1234 gives n 10000→0,
			// 1000→1, 100→2, 10→3, 1→4, so nums is {0,1,2,3,4}.
			int num = scoreTotal;
			int n = 10000;

			// 分解
			for(int i = 0; i < 5; i++) {
				nums[i] = num / n;
				num %= n;
				n /= 10;
			}

			// Each digit becomes the sprite "RANK_POINT_0" plus the digit, with ones in nums[4] up
			// to ten-thousands in nums[0].
			m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_One" ).GetComponent<UISprite>().spriteName = ("RANK_POINT_0" + nums[4]);
			m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_Ten" ).GetComponent<UISprite>().spriteName = ("RANK_POINT_0" + nums[3]);
			m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_Hundred" ).GetComponent<UISprite>().spriteName = ("RANK_POINT_0" + nums[2]);
			m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_Thousand " ).GetComponent<UISprite>().spriteName = ("RANK_POINT_0" + nums[1]);
			m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_TenThousand " ).GetComponent<UISprite>().spriteName = ("RANK_POINT_0" + nums[0]);

			// 桁数によって未使用の桁を消す
			int digitCount = scoreTotal.ToString().Length;
			// Blanks unused high places: 1234 has four digits, so only the ten-thousands sprite is
			// cleared; a total of 0 has one digit and keeps only the ones place.
			if( digitCount <= 1 )
			{
				m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_Ten" ).GetComponent<UISprite>().spriteName = string.Empty;
			}
			if( digitCount <= 2 )
			{
				m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_Hundred" ).GetComponent<UISprite>().spriteName = string.Empty;
			}
			if( digitCount <= 3 )
			{
				m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_Thousand " ).GetComponent<UISprite>().spriteName = string.Empty;
			}
			if( digitCount <= 4 )
			{
				m_oRematch.transform.FindChild( "Total_Point/Events_Point/Value/RankPoint_TenThousand " ).GetComponent<UISprite>().spriteName = string.Empty;
			}

			// Score_detailsのセクションに飛ぶ
			CMenuMan.Instance.CurrentSect.OnClickJumpSect( "CSect_BattleMode_ScoreDetails" );
		}

		/// <summary>
		/// ランキングのパネルを表示する
		/// </summary>
		public void RankingOpen()
		{
			// Disables this object's collider and every child collider, inactive ones included, so
			// the list underneath ignores input while the ranking panel is up; RankingClose
			// reverses this.
			GetComponent<BoxCollider>().enabled = false;

			BoxCollider[] aryCollider = GetComponentsInChildren<BoxCollider>( true );
			foreach( BoxCollider com in aryCollider )
			{
				com.enabled = false;
			}

			//ランキングデータ作成
			CHomeRanking.CHomeRankingData cHomeRankingData = new CHomeRanking.CHomeRankingData();
			// Builds the ranking data from the rank saved by Ranking and the packet now held in
			// CCLConnect.Listener.EventRanking.
			cHomeRankingData.SetRank(m_iMyRank, -1);
			cHomeRankingData.SetPacket( CCLConnect.Listener.EventRanking );

			//ランキングの表示
			CHomeRanking.RankingOpen( cHomeRankingData, m_eFieldMode, false );

			//状態保持しておく
			m_bRankingDisp = true;

			//ランキングの時は非表示に
			m_tEventButtonParent.gameObject.SetActive(false);

			//スクロールバーは非表示に消す
			m_cScrbarEventButton.gameObject.SetActive( false );
		}

		/// <summary>
		/// ランキングのパネルを消す
		/// </summary>
		public void RankingClose()
		{
			// Re-enables every collider on this object and its children, then closes the panel and
			// shows the buttons and scrollbar again.
			GetComponent<BoxCollider>().enabled = true;

			BoxCollider[] aryCollider = GetComponentsInChildren<BoxCollider>( true );
			foreach( BoxCollider com in aryCollider )
			{
				com.enabled = true;
			}

			CHomeRanking.RankingClose();

			//閉じたのでフラグ消す
			m_bRankingDisp = false;

			//ボタン群表示する
			m_tEventButtonParent.gameObject.SetActive(true);

			//スクロールバーは表示する
			m_cScrbarEventButton.gameObject.SetActive( true );
		}

		// ----------------------------------------- Unity実行系

		/// <summary>
		/// 初回更新前
		/// </summary>
		void Start()
		{
			// テンプレの非表示化
			if( m_oTempEventButton == null )
			{
				// Looks the template up by path when none is set.
				m_oTempEventButton = transform.FindChild("ScrollView/EventButtonTemp").gameObject;
			}
			// The template stays a hidden child of ScrollView; clones made by coInitEventButton
			// are switched on by CEventBattleModeButton.SetEventInfo.
			m_oTempEventButton.SetActive(false);

			//名称表示Offするだけ
			CMenuMan.Instance.GetGUIParts( "MenuPanel/BattleMode/UI_Home_EventBattleMode/BG" ).SetActive( false );
		}

		/// <summary>
		/// 起動時のみ一度のみ呼ばれ。monoを継承したすべてのクラス配置時
		/// 登録した子を控える
		/// </summary>
		void Awake()
		{
			//子の格納
			Transform tParent = transform;
			// Takes a snapshot of the direct children at Awake. Cloned buttons live under
			// ScrollView, so they are shown or hidden along with it when coEventBattleAct and
			// InitEventButton toggle these.
			m_aryoChild = new GameObject[tParent.childCount];
			for( int i = 0; i < tParent.childCount; i++ )
			{
				m_aryoChild[i] = tParent.GetChild( i ).gameObject;
			}

			// WebViewコントローラー
			if(WebViewController == null)
			{
				this.WebViewController
					= CMenuMan.Instance.GetGUIParts("SharePartsPanel/WebView/WebViewController").GetComponent<CWebViewController>();
			}

			//イベントの子掃除用の変数たちを取ってくる
			m_tEventButtonParent = tParent.FindChild( "ScrollView" );
			// The grid and scroll view sit on the same ScrollView object that parents the cloned
			// buttons.
			m_cGridEventButton = m_tEventButtonParent.GetComponent<UIGrid>();
			m_cViewEventButton = m_tEventButtonParent.GetComponent<UIScrollView>();

			//スクロールバーを格納しておく
			m_cScrbarEventButton = tParent.FindChild( "ScrollBar" ).GetComponent<UIScrollBar>();

			// Rematch/Score_Detailsセクションのオブジェクト
			m_oRematch = tParent.FindChild( "Rematch" ).gameObject;

			// 評価のUI表示で使用する、獲得想定ポイントが達したらランク表示変更する情報のDictionary
			m_dicEventPoint = new Dictionary<float, string>();
			// Builds the table of point thresholds to icon names from master data. ID 1 is skipped
			// and treated as the default "C"; Add throws if two entries share a Rankup_point.
			foreach(var nKey in MEventPointRankMaster.Instance.GetIDs())
			{
				// C評価は初期値なので除く
				if (nKey == 1)
				{
					continue;
				}

				MEventPointRankMasterData data;
				MEventPointRankMaster.Instance.TryGetMasterData(nKey, out data);
				m_dicEventPoint.Add(data.Rankup_point, data.Icon);
			}
		}

		/// <summary>
		/// 初期化後から毎フレーム呼ばれる
		/// </summary>
		void Update ()
		{
			//カメラ動いてたらドンドン近づく
			if( m_bCameraAction )
			{
				// Each frame while m_bCameraAction is on, the distance is multiplied by 0.7, so
				// 100 becomes 70, then 49, then 34.3, until FadeComp switches it off.
				CMenuMan.Instance.ViewController.SetCameraDistance( CMenuMan.Instance.ViewController.GetCameraDistance() * 0.7f );
			}

			//ランキング情報つかえるってきたら
			if( m_bConnectRanking && !CCLConnect.Instance.IsOnline )
			{
				// Runs once IsOnline drops while a request is pending; on error nothing opens, and
				// the flag is cleared either way so each request is handled only once.
				if( CCLConnect.Instance.m_bConnectError )
				{
					//エラー時は何もしない
				}
				else
				{
					//ランキング処理開始
					RankingOpen();
				}

				//エラーでもフラグ下げる
				m_bConnectRanking = false;
			}
		}

		/// <summary>
		/// WebViewを開く
		/// </summary>
		public void OpenWebView()
		{
			// Repeats the lookup from Awake in case the controller was not found then.
			if(WebViewController == null)
			{
				WebViewController = CMenuMan.Instance.GetGUIParts("SharePartsPanel/WebView/WebViewController").GetComponent<CWebViewController>();
			}
			WebViewController.InitWebView();
			WebViewController.SetInsets_09();
			WebViewController.gameObject.SetActive(true);
			WebViewController.SetOnCloseFunc(WebViewClose);

			//表示中は操作できないようにする
			CMenuMan.Header.BackButtonUI.isEnabled = false;
			CMenuMan.Header.HomeButtonUI.isEnabled = false;
			// Disables scrolling and hides every child of ScrollView, the template included, while
			// the header buttons are also off; WebViewClose undoes all of this.
			m_cViewEventButton.enabled = false;
			for (int idx = 0; idx < m_tEventButtonParent.childCount; ++idx)
			{
				m_tEventButtonParent.GetChild(idx).gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// WebView用のコールバック
		/// </summary>
		public void WebViewClose()
		{
			CMenuMan.Header.BackButtonUI.isEnabled = true;
			CMenuMan.Header.HomeButtonUI.isEnabled = true;
			m_cViewEventButton.enabled = true;
			for (int idx = 0; idx < m_tEventButtonParent.childCount; ++idx)
			{
				m_tEventButtonParent.GetChild(idx).gameObject.SetActive(true);
			}

			//キャッシュでそのまま残っているようだ
			m_oTempEventButton.SetActive(false);
		}

		/// <summary>
		/// ボタン情報初期化
		/// </summary>
		public void InitEventButton()
		{
			//ランキング戻りボタン定義
			if( m_bRankingBack )
			{
				// Returning from the ranking keeps the current buttons: the flag is consumed and
				// nothing is rebuilt.
				m_bRankingBack = false;
				return;
			}

			//子供表示
			foreach( GameObject t in m_aryoChild )
			{
				t.SetActive( true );
			}

			//各種初期化
			m_bCameraAction		= false;
			// Clears flags left from a previous visit, so a stale m_bGoEventBattle or camera
			// approach does not carry over.
			m_bGoEventBattle	= false;
			m_bGoGroupSect		= false;

			// The event data is rebuilt from the latest open-list and rank packets before any
			// buttons are made.
			m_cEventData = new CEventBattleData( CCLConnect.Listener.EventBattleOpenList, CCLConnect.Listener.EventRank ); 

			//ボタンを作る
			StartCoroutine( "coInitEventButton" );
		}

		/// <summary>
		/// ボタンの初期化
		/// </summary>
		private IEnumerator coInitEventButton()
		{
			// Destroy takes effect at the end of the frame, so the yield lets the old buttons go
			// before new ones join the grid.
			DeleteEventButton();

			yield return 0;
			// Sized for all events; skipped events leave the trailing slots null.
			m_aryoEventButton = new GameObject[ m_cEventData.EventCnt ];
			int iCnt = 0;

			foreach( int eventID in m_cEventData.EventIDs )
			{
				// Added events (nonzero addTargetEvent) and event ID 1 get no button.
				if (m_cEventData.GetEventData(eventID).addTargetEvent != 0)
				{
					// 追加イベントは出現しないように
					continue;
				}

				if( eventID == 1 )		continue;		//バトルイベントは除く

				GameObject	oNew	= Object.Instantiate( m_oTempEventButton ) as GameObject;
				Transform	tNew	= oNew.transform;
				tNew.SetParent( m_tEventButtonParent );
				// Scale is reset after parenting so that the clone keeps unit size under the grid.
				tNew.localScale = Vector3.one;

				//記事の中身セットする
				tNew.GetComponent< CEventBattleModeButton >().SetEventInfo( m_cEventData.GetEventData( eventID ) );

				//消すようように名前獲得しておく
				m_aryoEventButton[ iCnt ] = oNew;
				
				iCnt++;
			}

			// Lays out the new buttons, then waits a frame before resetting the scrollbar to 0 and
			// reading its alpha.
			m_cGridEventButton.Reposition();
			m_cViewEventButton.UpdatePosition();

			yield return 0;
			m_cScrbarEventButton.value = 0;

			// スクロールバーが見えていない場合はスクロールを無効にする
			if( m_cScrbarEventButton.alpha == 0 ){
				// A hidden scrollbar (alpha 0) turns scrolling off; any other alpha turns it on.
				m_cViewEventButton.enabled = false;
			}else{
				m_cViewEventButton.enabled = true;
			}
		}

		/// <summary>
		/// イベントボタンの消去
		/// </summary>
		public void DeleteEventButton()
		{
			if( m_aryoEventButton != null )
			{
				// Destroys every stored button and clears its slot; the array itself is replaced
				// on the next rebuild.
				for( int i = 0; i < m_aryoEventButton.Length; i++ )
				{
					Object.Destroy( m_aryoEventButton[i] );
					m_aryoEventButton[i] = null;
				}
			}
		}
	}
}
