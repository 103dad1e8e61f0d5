// Does Unity's part for the client, and no more: creates with their real classes the objects its scenes
// hold, points the addresses its code names at this machine, and runs the frame loop; then it reads
// the player's commands from standard input (COrdHostCommand).
// dotnet run --project examples/OrdHost -- <frames> < commands.txt
using System;
using System.IO;
using UnityEngine;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render.UI.SystemPanel;

namespace OrdHost
{
	/// <summary>
	/// The start: the first scene's objects, then the main scene's when the client loads it.
	/// </summary>
	public static class COrdHost
	{
		/// <summary>The main scene the start loads after its download.</summary>
		public const string MAINSCENE = "Main";

		public static void Main( string[] args )
		{
			int iFrames = ( args.Length > 0 ) ? int.Parse( args[0] ) : 600;
			Start( Path.Combine( AppContext.BaseDirectory, "StreamingAssets" ), Path.Combine( Path.GetTempPath(), "OrdHost", "persistent" ) );
			FrameLoop.RunFrames( iFrames );
			COrdHostCommand.Run( Console.In, Console.Out );
		}

		/// <summary>
		/// Creates the first scene. sData is the folder of the data the start reads, sSave the save folder.
		/// </summary>
		public static void Start( string sData, string sSave )
		{
			Application.persistentDataPath = sSave;
			FrameLoop.SceneLoaded -= OnSceneLoaded;
			FrameLoop.SceneLoaded += OnSceneLoaded;

			// Every address the start reads: the version file, and the asset host (the start's own asset-host
			// setting picks ABURL_*; the version file names the control center, 127.0.0.1).
			string sAssetHost = new Uri( Path.Combine( Path.GetFullPath( sData ), "assets", "android" ) + Path.DirectorySeparatorChar ).AbsoluteUri;
			CStartUp_AssetBundle.ABURL_CDN = sAssetHost;
			CStartUp_AssetBundle.ABURL_STG = sAssetHost;
			CStartUp_AssetBundle.ABURL_VPS = sAssetHost;
			// The web API: a port of this machine where nothing answers.
			System.Net.Sockets.TcpListener cPort = new System.Net.Sockets.TcpListener( System.Net.IPAddress.Loopback, 0 );
			cPort.Start();
			string sWebAPI = "http://127.0.0.1:" + ( (System.Net.IPEndPoint)cPort.LocalEndpoint ).Port + "/";
			cPort.Stop();
			for( int i = 0; i < CWebAPIAccess.s_psReleaseDomain.Length; i++ )
			{
				CWebAPIAccess.s_psReleaseDomain[i] = sWebAPI;
				CWebAPIAccess.s_psTestDomain[i] = sWebAPI;
			}

			// The download screen the start finds by name.
			GameObject oStartUI = Make( null, "UI Root_Start" );
			Make( oStartUI, "Percent01", typeof( UILabel ) );
			Make( oStartUI, "Percent02", typeof( UILabel ) );
			Make( oStartUI, "ProgressBar01", typeof( UISprite ) );
			Make( oStartUI, "ProgressBar02", typeof( UISprite ) );
			Make( oStartUI, "Situation", typeof( UILabel ) );
			Make( oStartUI, "ProgressBar_Main/Bar_Scroll", typeof( UITexture ) );
			Make( oStartUI, "ProgressBar_Sub/Bar_Scroll", typeof( UITexture ) );
			Make( oStartUI, "WebView/WebViewController", typeof( CWebViewController ) );
			Activate( oStartUI );

			// The debug settings: the network is polled only while they exist (CCLConnect.FixedUpdate).
			Activate( Make( null, "DebugParam", typeof( CDebugParam ) ) );

			// The singletons that live through every scene (the connection on the start's object, which
			// the start keeps).
			GameObject oAuth = Make( null, "GarnorexIDAuthentication" );
			Make( oAuth, "PluginController", typeof( PluginController ) );
			Make( oAuth, "GarnorexAuth", typeof( com.garnorex.auth.GarnorexAuth ) );
			oAuth.AddComponent<CGarnorexIDAuthentication>();
			Activate( oAuth );
			Activate( Make( null, "FacebookAccess", typeof( CFacebookAccess ) ) );
			Activate( Make( null, "InAppPurchaseing", typeof( CInAppPurchaseing ) ) );

			// The start itself.
			GameObject oRoot = Make( null, "StartUp_Root" );
			CStartUp cStartUp = oRoot.AddComponent<CStartUp>();
			cStartUp.m_sVersionAdress = new Uri( Path.Combine( Path.GetFullPath( sData ), "version.xml" ) ).AbsoluteUri;
			cStartUp.m_sSceneName = MAINSCENE;
			cStartUp.m_bAccessPointCustom = true;
			cStartUp.m_eAccessPoint_AssetBundle = CStartUp.eACCESSPOINT_AB.RELEASE;
			CStartUp_AssetBundle cAssetBundle = oRoot.AddComponent<CStartUp_AssetBundle>();
			cAssetBundle.DownloadAssetBundleName = new string[0];
			oRoot.AddComponent<CCLConnect>();
			Activate( oRoot );
		}

		/// <summary>
		/// The main scene: its managers, and blank objects where the code finds art by name.
		/// </summary>
		private static void OnSceneLoaded( string sScene )
		{
			if( sScene != MAINSCENE )
			{
				return;
			}

			// Roots found by name.
			GameObject oTitle = Make( null, "Title Root" );
			Make( oTitle, "TitleCamera", typeof( Camera ), typeof( UnityStandardAssets.ImageEffects.BloomOptimized ), typeof( MotionBlur ) );
			Make( oTitle, "Title/Hometown_catsle1" );
			GameObject oUITitle = Make( oTitle, "UI Root_Title/Camera/UI_Title" );
			UICameraView( oTitle.transform.Find( "UI Root_Title/Camera" ).gameObject );
			Make( oUITitle, "FacebookIcon", typeof( UIButton ) );
			Make( oUITitle, "GarnorexAccountIcon", typeof( UIButton ) );
			Make( oUITitle, "Version", typeof( UILabel ) );
			// The tap-to-start area covers the screen.
			Make( oUITitle, "BackTouch", typeof( UIButton ), typeof( BoxCollider ) ).GetComponent<BoxCollider>().size = new Vector3( Screen.width, Screen.height, 0 );
			Make( oUITitle, "Title_TAPTOSTART" );
			Activate( oTitle );
			GameObject oHomeTown = Make( null, "Hometown Root" );
			Make( oHomeTown, "HometownFacility" );
			Make( oHomeTown, "TownCamera", typeof( Camera ), typeof( CViewerCameraCore ) );
			Activate( oHomeTown );
			Activate( Make( null, "WorldMap Root" ) );
			Activate( Make( null, "WorldMapCamera", typeof( Camera ) ) );
			Activate( Make( null, "RootGUI3DText" ) );
			GameObject oPools = Make( null, "PoolObjects" );
			Make( oPools, "CommonPool", typeof( PathologicalGames.SpawnPool ) );
			Make( oPools, "EffectPool", typeof( PathologicalGames.SpawnPool ) );
			Activate( oPools );
			Activate( Make( null, "EffectPoolObjects" ) );
			Activate( Make( null, "PrefabLoader", typeof( CPrefabLoader ) ) );
			GameObject oRender = Make( null, "RenderManager" );
			Make( oRender, "RM_Effect", typeof( Ord.Client.Render.Effect.CFieldEffectManager ), typeof( Ord.Client.Render.Effect.CSkillEffectManager ) );
			Activate( oRender );

			// The menu's GUI: the title panel, the header, the theater and the loading screen.
			GameObject oGUI = Make( null, "UI Root" );
			UICameraView( Make( oGUI, "Camera", typeof( Camera ) ) );
			// The title panel wakes when its section shows it.
			Make( oGUI, "MenuPanel/Title", typeof( CTitle ) ).SetActive( false );
			GameObject oHeader = Make( oGUI, "SharePartsPanel/Header" );
			Make( oHeader, "BackButton", typeof( UIButton ) );
			Make( oHeader, "HelpButton", typeof( UIButton ) );
			Make( oHeader, "HomeButton", typeof( UIButton ) );
			Make( oHeader, "Caption", typeof( UILabel ) );
			Make( oGUI, "SharePartsPanel/Theater/UI_QuestTheater" );
			Make( oGUI, "SharePartsPanel/WebView/WebViewController", typeof( CWebViewController ) );
			GameObject oLoading = Make( oGUI, "SystemPanel/Loading" );
			GameObject oUILoading = Make( oLoading, "UI_Loading" );
			Make( oUILoading, "Opeko_TalkWindow/TalkText", typeof( UILabel ) );
			Make( oUILoading, "Getlight/Getlight", typeof( ParticleSystem ) );
			oUILoading.transform.Find( "Getlight" ).gameObject.AddComponent<ParticleSystem>();
			Make( oUILoading, "Getlight/Now_Loading" );
			Make( oUILoading, "Title_logo" );
			Make( oUILoading, "Updates/Percent", typeof( UILabel ) );
			Make( oUILoading, "Updates/ProgressBar_base/ProgressBar", typeof( UISprite ) );
			Make( oUILoading, "Updates/ProgressBar_base/Bar_Scroll", typeof( UITexture ) );
			Make( oUILoading, "Illust/Texture", typeof( UITexture ) );
			Make( oUILoading, "Illust/Label", typeof( UILabel ) );
			oLoading.AddComponent<CLoadingScreen>();
			Make( oGUI, "SystemPanel/FadeManager/UI_FadeManager/FadeSprite", typeof( UISprite ), typeof( TweenAlpha ) );
			oGUI.transform.Find( "SystemPanel/FadeManager" ).gameObject.AddComponent<CUIFadeManager>();
			GameObject oRec = Make( oGUI, "SharePartsPanel/LobiRec/UI_Rec", typeof( LobiRecButton ) );
			foreach( string sButton in new string[]{ "AllRec/Off", "AllRec/On", "BattleRec/Off", "BattleRec/On", "Cast/Off", "Cast/On", "yes", "No", "TestButton", "TestButton2" } )
			{
				Make( oRec, "Options/Back/" + sButton, typeof( UIButton ) );
			}
			Make( oRec, "Rec_Button/Timer", typeof( UILabel ) );
			Make( oRec, "Rec_Button/Rec_On", typeof( UIButton ) );
			Make( oRec, "Rec_Button/Rec_Off", typeof( UIButton ) );
			Activate( oGUI );

			// The managers, in the order their Awakes read each other.
			Activate( Make( null, "LobiRecController", typeof( CLobiRecController ) ) );
			// The gesture prefab (kept under an inactive holder, as an asset is out of the scene).
			Resources.Add( "FingerGestures/Prefabs/Finger Gestures Initializer", Make( Make( null, "Prefabs" ), "Finger Gestures Initializer", typeof( FingerGestures ) ) );
			Activate( Make( null, "DebugParam", typeof( CDebugParam ) ) );
			Activate( Make( null, "RenderSetting", typeof( Ord.Client.Render.CRenderSetting ) ) );
			Activate( Make( null, "InputMan", typeof( CInputMan ) ) );
			// NGUI's event cameras, after the gestures the input manager sets up: a touch's click comes
			// in the frame the gestures report its end, as the title's tap needs.
			oTitle.transform.Find( "UI Root_Title/Camera" ).gameObject.AddComponent<UICamera>();
			oGUI.transform.Find( "Camera" ).gameObject.AddComponent<UICamera>();
			GameObject oTutorial = Make( null, "Tutorial" );
			CTutorial cTutorial = oTutorial.AddComponent<CTutorial>();
			cTutorial.Tap2D = Make( null, "Tap2D" );
			cTutorial.Tap3D = Make( null, "Tap3D" );
			cTutorial.Tap2DCraftMake = Make( null, "Tap2DCraftMake" );
			Activate( oTutorial );
			Activate( Make( null, "QuestMan", typeof( CQuestMan ) ) );
			Activate( Make( null, "BattleResultManager", typeof( CBattleResultManager ) ) );
			Activate( Make( null, "WebAPIAccess", typeof( CWebAPIAccess ) ) );
			Activate( Make( null, "CriAtom", typeof( CriAtom ) ) );
			GameObject oStartUpLoad = Make( null, "StartUpLoad" );
			CStartUpLoad cStartUpLoad = oStartUpLoad.AddComponent<CStartUpLoad>();
			cStartUpLoad.HomeTownPrefabName = new string[0];
			cStartUpLoad.QuestPrefabName = new string[0];
			cStartUpLoad.UnitBookPrefabName = new string[0];
			// The title's art is in this scene (blank), so no title prefab is to be downloaded.
			cStartUpLoad.TitlePrefabName = new string[0];
			cStartUpLoad.m_bDownLoadCompTitle = true;
			cStartUpLoad.m_sACFFileName = string.Empty;
			Activate( oStartUpLoad );
			Activate( Make( null, "MenuMan", typeof( CMenuMan ) ) );
		}

		/// <summary>
		/// Creates the object at sPath under oParent, with the components. A new root is inactive until
		/// Activate, so the scripts under it wake once all is in place; objects under a root are active.
		/// </summary>
		private static GameObject Make( GameObject oParent, string sPath, params Type[] acComponent )
		{
			Transform tParent = ( oParent != null ) ? oParent.transform : null;
			string[] asName = sPath.Split( '/' );
			for( int i = 0; i < asName.Length; i++ )
			{
				Transform tChild = ( tParent != null ) ? tParent.Find( asName[i] ) : null;
				if( tChild == null )
				{
					GameObject oNew = new GameObject( asName[i] );
					if( tParent != null )
					{
						oNew.transform.parent = tParent;
					}
					else
					{
						oNew.SetActive( false );
					}
					tChild = oNew.transform;
				}
				tParent = tChild;
			}
			foreach( Type t in acComponent )
			{
				tParent.gameObject.AddComponent( t );
			}
			return tParent.gameObject;
		}

		/// <summary>An NGUI camera: orthographic, one unit a pixel of the screen.</summary>
		private static void UICameraView( GameObject oCamera )
		{
			Camera cCamera = oCamera.GetComponent<Camera>() ?? oCamera.AddComponent<Camera>();
			cCamera.orthographic = true;
			cCamera.orthographicSize = Screen.height / 2;
		}

		/// <summary>Activates the object: its scripts wake, as when a scene has loaded.</summary>
		private static void Activate( GameObject oObj )
		{
			oObj.SetActive( true );
		}
	}
}
