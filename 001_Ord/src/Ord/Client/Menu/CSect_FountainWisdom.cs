/*
 * Shows the hometown spring screen, with buttons for shared videos, a forum web view, recording
 * settings and an external GameDeets page. OnBind zooms the hometown camera to the spring's
 * ZoomPoint and locks it, and OnSeparate releases the lock and the forced camera distance. While
 * the GameDeets web view is open, m_bWebView makes every click handler return early; the web
 * view's close callback clears it.
 */
using UnityEngine;
using Ord;
using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.Render.UI;
using Ord.Client.Sound;
using Ord.Common;

namespace Ord.Client.Menu
{
	/// <summary>
	/// 知恵の泉
	/// </summary>
	[OrdMenuResist( "CSect_FountainWisdom" )]
	public class CSect_FountainWisdom : CSect_Base
	{
		/// <summary>
		/// Only OnClickGameDeets sets this. It is cleared by the web view's close callback and on
		/// OnBind and OnSeparate, so it cannot carry over from one visit to the next.
		/// </summary>
		private bool m_bWebView		= false;
		/// <summary>
		/// Filled in OnBind from the view controller's minimum camera distance, so the screen opens
		/// fully zoomed in.
		/// </summary>
		private float m_fDistanceMin;

		protected override void GUITable()
		{
			// Each entry binds a button path to the handler method named by its third argument.
			m_pData = new CUIPartsData[]
			{
				new CUIPartsData( CTrs.T("みんなの動画"), "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/WatchVideo", "OnClickWatchVideo", null ),
				
				new CUIPartsData( CTrs.T("フォーラム"), "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/Forum", "OnClickForum", null ),
				new CUIPartsData( CTrs.T("録画設定"), "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/RecConfig", "OnClickRecConfig", null ),
				new CUIPartsData( CTrs.T("GameDeets"), "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/GAMEDEETS", "OnClickGameDeets", null ),
				new CUIPartsData( CTrs.T("戻る"), "BackButton", "OnClickBack", null ),
				new CUIPartsData( CTrs.T("ヘルプ"), "HelpButton", "OnClickHelp", null ),
			};

		}


		public void OnClickWatchVideo()
		{
			if( m_bWebView ) { return; }

			CLogMan.Log( "OnClickWatchVideo" );
			CSoundMan.Play( "SE_c_0002" );


			// Android uses the recording controller's own video viewer, and every other platform
			// opens the app page in the external browser.
			if( Application.platform == RuntimePlatform.Android )
			{
				CLobiRecController.Instance.OnClickWatchVideoButton();
			}
			else
			{
				Application.OpenURL( "https://play.lobi.co/app/LOBI_APP_ID_PLACEHOLDER" );
			}
		}

		public void OnClickForum()
		{
			if( m_bWebView ) { return; }

			CLogMan.Log( "OnClickForum" );
			CSoundMan.Play( "SE_c_0002" );

			// The forum opens in the shared web view object, which is switched on first.
			// m_bWebView is not set here, so the other buttons stay usable.
			var wObj = CMenuMan.Instance.GetGUIParts( "SharePartsPanel/WebView/WebViewController" ).GetComponent<CWebViewController>();
			wObj.gameObject.SetActive( true );
			wObj.OpenLobi();
		}


		public void OnClickGameDeets()
		{
			if( m_bWebView ) { return; }

			CSoundMan.Play( "SE_c_0002" );

			m_bWebView = true;
			// The lambda is the close callback, and it clears m_bWebView once the page is
			// dismissed.
			CWebViewController.Instance.OpenURL(
				"https://gamedeets.com/godgames",
				(  ) => { m_bWebView = false; return; }
			);
		}

		//Lobi_Recの設定
		public void OnClickRecConfig()
		{
			if( m_bWebView ) { return; }

			CSoundMan.Play( "SE_c_0002" );
			// Leaves this screen for the recording options section.
			OnClickJumpSect( "CSect_OptionLobiRec" );
		}

		public override void OnBind()
		{
			//boolの初期化
			m_bWebView = false;

			CMenuMan.Instance.Set3DCamera( CMenuMan.eCAMERATYPE.HOMETOWN );
			// The forced start distance of 150 is turned on before base.OnBind and turned off
			// again in OnSeparate.
			CMenuMan.Instance.ViewController.SetForceInitDistance( true, 150.0f );
			base.OnBind();

			CFadeManager.FadeIn( 0.2f );
			// This throws if the hometown scene does not contain this spring ZoomPoint path.
			Vector3 zoomPos = GameObject.Find( "Hometown Root" ).transform.FindChild( "HometownFacility/Hometown_Spring/ZoomPoint" ).position;

			m_fDistanceMin = CMenuMan.Instance.ViewController.GetCameraDistanceMin();
			// The camera distance is set and the camera centred on the zoom point before
			// InitCamera, so the camera starts from these values.
			CMenuMan.Instance.ViewController.SetCameraDistance( m_fDistanceMin );
			CMenuMan.Instance.ViewController.SetCameraCv( zoomPos );
			CMenuMan.Instance.ViewController.InitCamera();

			CMenuMan.Header.RootObj.SetActive( true );

			CMenuMan.Instance.SetHomeTown( true );

			//ぬるぬるやめる処理
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( false );

			CMenuMan.Header.HomeButton.SetActive( false );
			CMenuMan.Header.BackButton.SetActive( true );
			CMenuMan.Header.HelpButton.SetActive( false );
			CMenuMan.Instance.ViewController.SetDisableCameraAutoMove( true );


			//Lobi対応端末かどうか
			if( !CLobiRecController.Instance.IsSupported() )
			{
				// On devices without recording support, both lock overlays are shown and the
				// settings button is disabled, so it cannot be pressed.
				CMenuMan.Instance.GetGUIParts( "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/RewardInfomation/Lock" ).SetActive( true );
				CMenuMan.Instance.GetGUIParts( "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/RecConfig/Lock" ).SetActive( true );

				( ( UIButton )CMenuMan.Instance.GetGUIParts( "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/RecConfig" ).GetComponent( typeof( UIButton ) ) ).enabled = false;
			}

			//GAMEDEETSの表示・非表示
			eLANGUAGE language = CLocalSaveData.m_SaveData.Other.UseLanguage;
			// GameDeets is shown only when the saved language is Japanese; it is hidden for every
			// other language.
			switch( language )
			{
			case eLANGUAGE.JAPANESE:

				CLogMan.Log( "ここは日本だよ" );
				CMenuMan.Instance.GetGUIParts( "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/GAMEDEETS" ).gameObject.SetActive( true );

				break;

			default:

				CLogMan.Log( "ここは海外だよ" );
				CMenuMan.Instance.GetGUIParts( "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom/GAMEDEETS" ).gameObject.SetActive( false );

				break;
			}
		}

		//セクションを閉じた所だった
		public override void OnSeparate()
		{
			// Screen-specific cleanup runs before the camera is restored and before
			// base.OnSeparate.
			FinalizeFountainWisdom();

			CMenuMan.Instance.Set3DCamera( CMenuMan.eCAMERATYPE.HOMETOWN );
			CMenuMan.Instance.ViewController.SetForceInitDistance( false, 150.0f );

			//ぬるぬる再開
			CMenuMan.Instance.ViewController.SetCameraCanMoveFlag( true );

			base.OnSeparate();
			// This undoes the SetDisableCameraAutoMove(true) made in OnBind.
			CMenuMan.Instance.ViewController.SetDisableCameraAutoMove( false );

			//boolの初期化
			m_bWebView = false;
		}

		/// <summary>
		/// 初期化処理解放処理が始まった直後。
		/// </summary>
		protected override void InitStartUpdate()
		{
			base.InitStartUpdate();
			InitializeFountainWisdom();
		}

		void InitializeFountainWisdom()
		{
		}

		void FinalizeFountainWisdom()
		{
		}

		public override void Update()
		{
			base.Update();
		}

		/// <summary>
		/// 画面名
		/// </summary>
		public override string Caption()
		{
			return CTrs.T( TextManager.Instance.GetText( eTEXT.HOMETOWN, 57 ) );
		}

		public override string[] MyPrefabName()
		{
			// Both the parent panel and its recording UI child are loaded as this screen's
			// prefabs.
			return new string[] { "MenuPanel/FountainWisdom", "MenuPanel/FountainWisdom/UI_Rec_FountainWisdom" };
		}


		/// <summary>
		/// 戻る
		/// </summary>
		public void OnClickBack()
		{
			// Back is also blocked while the GameDeets view is open.
			if( m_bWebView ) { return; }

			OnClickJumpSect( Sect_MainMenu );

		}

		//シーンを作成した，または，シーン上に配置された全Uiを作成しようとしている状態.
		protected override void CreateUIParts()
		{
			base.CreateUIParts();
			PartsOff();
		}

		private void PartsOff()
		{
		}

		//ヘルプページ
		public void OnClickHelp()
		{

		}

	} //public class CSect_FountainWisdom
} //namespace Ord.Client.Menu
