// Does Unity's part for the client, and no more: creates with their real classes the objects its scenes
// hold, points the addresses its code names at this machine, and runs the frame loop; then it reads
// the player's commands from standard input (COrdHostCommand).
// dotnet run --project examples/OrdHost -- <frames> [first section] < commands.txt
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Render.UI.SharePanel;
using Ord.Client.Render.UI.SystemPanel;

namespace OrdHost
{
	/// <summary>
	/// The start: the first scene's objects, then the main scene's when the client loads it.
	/// </summary>
	public static partial class COrdHost
	{
		/// <summary>The main scene the start loads after its download.</summary>
		public const string MAINSCENE = "Main";

		/// <summary>The section the menu opens first: empty for the top of the start-up list (the title), or a test section.</summary>
		public static string StartUpSect = string.Empty;

		public static void Main( string[] args )
		{
			int iFrames = ( args.Length > 0 ) ? int.Parse( args[0] ) : 600;
			StartUpSect = ( args.Length > 1 ) ? args[1] : string.Empty;
			Start( Path.Combine( AppContext.BaseDirectory, "StreamingAssets" ), Path.Combine( Path.GetTempPath(), "OrdHost", "persistent" ) );
			COrdHostCommand.RunFrames( iFrames );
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
			// The web API: its stand-in, listening on a free port of this machine.
			string sWebAPI = Ord.WebAPI.CWebAPIServer.Start();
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

			// The start itself, and what the start's object keeps with it through every scene and a return to
			// the download (which removes the main scene's roots): the connection on it, the singletons (sign-in
			// and its plug-in bridge, Facebook, purchases, the crash report's behaviour), and the
			// debug settings (the network is polled only while they exist, CCLConnect.FixedUpdate; the client's
			// packet log goes to the console, which keeps its last 100 lines).
			GameObject oRoot = Make( null, "StartUp_Root" );
			GameObject oAuth = Make( oRoot, "GarnorexIDAuthentication" );
			Make( oAuth, "PluginController", typeof( PluginController ) );
			Make( oAuth, "GarnorexAuth", typeof( com.garnorex.auth.GarnorexAuth ) );
			oAuth.AddComponent<CGarnorexIDAuthentication>();
			Make( oRoot, "FacebookAccess", typeof( CFacebookAccess ) );
			Make( oRoot, "InAppPurchaseing", typeof( CInAppPurchaseing ) );
			Make( oRoot, "SmartBeat", typeof( SmartBeat.SmartBeatBehaviour ) );
			CDebugParam cDebugParam = Make( oRoot, "DebugParam", typeof( CDebugParam ) ).GetComponent<CDebugParam>();
			cDebugParam.ConsolePacketLog = true;
			cDebugParam.WriteConsoleSize = 100;
			CStartUp cStartUp = oRoot.AddComponent<CStartUp>();
			cStartUp.m_sVersionAdress = new Uri( Path.Combine( Path.GetFullPath( sData ), "version.xml" ) ).AbsoluteUri;
			cStartUp.m_sSceneName = MAINSCENE;
			// A debug start: the client's console output is on.
			cStartUp.m_bDebug = true;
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
			Make( oHomeTown, "TownCamera", typeof( Camera ), typeof( CViewerCameraCore ), typeof( MotionBlur ) );
			MakeHomeTown( oHomeTown );
			Activate( oHomeTown );
			Activate( Make( null, "WorldMap Root" ) );
			Activate( Make( null, "WorldMapCamera", typeof( Camera ) ) );
			Activate( Make( null, "RootGUI3DText" ) );
			Activate( Make( null, "MenuRenderManager", typeof( CLeftTimeMan ), typeof( CBonusTimeManager ) ) );
			GameObject oPools = Make( null, "PoolObjects" );
			Make( oPools, "CommonPool", typeof( PathologicalGames.SpawnPool ) );
			Make( oPools, "EffectPool", typeof( PathologicalGames.SpawnPool ) );
			Activate( oPools );
			Activate( Make( null, "EffectPoolObjects" ) );
			Activate( Make( null, "PrefabLoader", typeof( CPrefabLoader ) ) );
			Activate( Make( null, "AssetBundleManager", typeof( CAssetBundleManager ) ) );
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
			Make( oHeader, "HomeButton/UI_FingerTap" );
			Make( oHeader, "BackButton/UI_FingerTap" );
			Make( oHeader, "Caption", typeof( UILabel ) );
			MakeTheater( oGUI );
			MakeHomeTownPanel( oGUI );
			MakeDeck( oGUI );
			// The web view, with the close button the player closes a page with.
			CWebViewController cWebView = Make( oGUI, "SharePartsPanel/WebView/WebViewController", typeof( CWebViewController ) ).GetComponent<CWebViewController>();
			Make( oGUI, "SharePartsPanel/WebView/WebViewController/CloseButton", typeof( UIButton ) ).GetComponent<UIButton>().onClick.Add( new EventDelegate( cWebView, "OnClickCloseButton" ) );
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
			Make( oGUI, "SystemPanel/ScreenCoverCollider/UI_ScreenCoverCollider" );
			oGUI.transform.Find( "SystemPanel/ScreenCoverCollider" ).gameObject.AddComponent<CUIScreenCoverCollider>();
			// The connection error dialog.
			MakeAll( oGUI,
				"SystemPanel/ConnectionError/UI_Connection_error/error_window_Sprite/CommunicationError: UILabel",
				"SystemPanel/ConnectionError/UI_Connection_error/error_window_Sprite/ErrorID: UILabel",
				"SystemPanel/ConnectionError/UI_Connection_error/error_window_Sprite/Text: UILabel",
				"SystemPanel/ConnectionError/UI_Connection_error/error_window_Sprite/ok_Sprite",
				"SystemPanel/ConnectionError: CConnectionErrorScreen" );
			GameObject oRec = Make( oGUI, "SharePartsPanel/LobiRec/UI_Rec", typeof( LobiRecButton ) );
			foreach( string sButton in new string[]{ "AllRec/Off", "AllRec/On", "BattleRec/Off", "BattleRec/On", "Cast/Off", "Cast/On", "yes", "No", "TestButton", "TestButton2" } )
			{
				Make( oRec, "Options/Back/" + sButton, typeof( UIButton ) );
			}
			Make( oRec, "Rec_Button/Timer", typeof( UILabel ) );
			Make( oRec, "Rec_Button/Rec_On", typeof( UIButton ) );
			Make( oRec, "Rec_Button/Rec_Off", typeof( UIButton ) );
			MakeSystem( oGUI );
			MakeSocial( oGUI );
			// NGUI's root scales itself so that the screen's height is two units (its children keep their
			// local sizes); its camera sees one unit each way.
			oGUI.transform.localScale = Vector3.one * ( 2f / Screen.height );
			oGUI.transform.Find( "Camera" ).GetComponent<Camera>().orthographicSize = 1;
			Activate( oGUI );

			// The managers, in the order their Awakes read each other.
			Activate( Make( null, "LobiRecController", typeof( CLobiRecController ) ) );
			// The gesture prefab (kept under an inactive holder, as an asset is out of the scene).
			Resources.Add( "FingerGestures/Prefabs/Finger Gestures Initializer", Make( Make( null, "Prefabs" ), "Finger Gestures Initializer", typeof( FingerGestures ) ) );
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
			cStartUpLoad.m_sACFFileName = "Ord.acf";
			MakeShop( oGUI );
			MakeBattle( cStartUpLoad );
			MakeEvent( oGUI );
			// The loader wakes last: it records every root of the scene, which a return to the download removes.
			Activate( Make( null, "MenuMan", typeof( CMenuMan ) ) );
			// A first section given to the start tops the start-up list the menu reads as it starts (the list
			// outlives a start: an earlier start's entry goes).
			OrdStartUpResist.s_Names.RemoveAll( c => c.m_iPriority == int.MaxValue );
			if( StartUpSect.Length > 0 )
			{
				OrdStartUpResist.Separator( StartUpSect, int.MaxValue );
			}
			Activate( oStartUpLoad );
		}

		/// <summary>
		/// The home town: its facilities (models and zoom points) and their name plates.
		/// </summary>
		private static void MakeHomeTown( GameObject oHomeTown )
		{
			foreach( string sFacility in new string[]{ "Tank", "Temple", "Facility", "Gate", "Library", "Castle", "Spring", "Prize" } )
			{
				MakeAll( oHomeTown,
					"HometownFacility/Hometown_" + sFacility + ": BoxCollider",
					"HometownFacility/Hometown_" + sFacility + "/ZoomPoint: CCameraParam",
					"3DUI_Hometown/UI_NamePlate_" + sFacility + "/Name: UILabel",
					"3DUI_Hometown/UI_NamePlate_" + sFacility + "/New",
					"3DUI_Hometown/UI_NamePlate_" + sFacility + "/Info",
					"3DUI_Hometown/UI_NamePlate_" + sFacility + "/Sprite",
					"3DUI_Hometown/UI_NamePlate_" + sFacility + "/OpenConditionSprite" );
			}
			MakeAll( oHomeTown,
				"HometownFacility/Hometown_Tank: CHomeTown_Tank CHomeTown_Tank_3D",
				"HometownFacility/Hometown_Prize/BirdModel/Bird_Low",
				"HometownFacility/Hometown_Prize/BirdModel/Bird: Animator",
				"HometownFacility/Hometown_Prize/BirdModel: CHomeTown_Prize_ModelController",
				"3DUI_Hometown: CChildObjActiveOff",
				"3DUI_Hometown/UI_NamePlate_Library/NoticeIcon",
				"3DUI_Hometown/UI_NamePlate_Gate/BonusTime/Bonus_Clock: UILabel" );
			// The prize house's textured meshes (a blank material and texture each).
			foreach( string sMesh in new string[]{ "Prize_Alpha01", "Prize_Mesh01", "Prize_Shine01" } )
			{
				MeshRenderer cRenderer = Make( oHomeTown, "HometownFacility/Hometown_Prize/" + sMesh, typeof( MeshRenderer ) ).GetComponent<MeshRenderer>();
				cRenderer.sharedMaterial = new Material( (Shader)null ) { mainTexture = new Texture2D() };
				cRenderer.sharedMaterials = new Material[]{ cRenderer.sharedMaterial };
			}
		}

		/// <summary>
		/// The home town's menu panel (hidden until its section shows it): the player's head, the icons that
		/// open the other sections, the face icon chooser, and the parts it shows of other panels.
		/// </summary>
		private static void MakeHomeTownPanel( GameObject oGUI )
		{
			MakeAll( oGUI,
				"MenuPanel/HomeTown: CHomeTown",
				"MenuPanel/HomeTown/UI_Hometown_FacilityOpen/FacilityOpen/Label: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_FacilityOpen/FacilityOpen/hikari",
				"MenuPanel/HomeTown/UI_Hometown_FacilityOpen/FacilityOpen/kiraB",
				"MenuPanel/HomeTown/UI_Hometown_head/New",
				"MenuPanel/HomeTown/UI_Hometown_head/Name/PCName: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_head/Name/MiddleName: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_head/FaceIcon: UIButton SphereCollider",
				"MenuPanel/HomeTown/UI_Hometown_head/FaceIcon/Texture: UITexture",
				"MenuPanel/HomeTown/UI_Hometown_head/Ranking: UIButton",
				"MenuPanel/HomeTown/UI_Hometown_head/Ranking/Rank: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_head/Ranking/Order_Change: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_head/Ranking/Order_Change/RankIcon: UISprite",
				"MenuPanel/HomeTown/UI_Hometown_head/GodRanking: UIButton",
				"MenuPanel/HomeTown/UI_Hometown_head/GodRanking/Rank: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_head/GodRanking/Order_Change: UILabel",
				"MenuPanel/HomeTown/UI_Hometown_head/GodRanking/Order_Change/RankIcon: UISprite",
				"MenuPanel/HomeTown/UI_Hometown_head/Event_ID: UILabel",
				"MenuPanel/HomeTown/UI_ConfigIcon/Sprite: UIButton",
				"MenuPanel/HomeTown/UI_ItemBoxIcon/Sprite: UIButton",
				"MenuPanel/HomeTown/UI_ItemBoxIcon/NoticeIcon",
				"MenuPanel/HomeTown/UI_RivalIcon/Sprite: UIButton",
				"MenuPanel/HomeTown/UI_RivalIcon/NoticeIcon",
				"MenuPanel/HomeTown/UI_RivalIcon: CRivalIcon",
				"MenuPanel/HomeTown/UI_SupportIcon/Sprite: UIButton",
				"MenuPanel/HomeTown/UI_SupportIcon/New",
				"MenuPanel/HomeTown/UI_SupportIcon/Flash",
				"MenuPanel/HomeTown/UI_LoginIcon/Sprite: UIButton",
				"MenuPanel/HomeTown/UI_Review/Buttons/Select_Yes: UIButton",
				"MenuPanel/HomeTown/UI_Review/Buttons/Select_No: UIButton",
				"MenuPanel/HomeTown/UI_SupporterIcon",
				"MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View: UIPanel UIScrollView",
				"MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View/FaceIconGrid: UIGrid",
				"MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View/FaceIconGrid/FaceIcon_000/Item/FaceTexture: UITexture",
				"MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View/FaceIconGrid/FaceIcon_000/Item/Select: UISprite",
				"MenuPanel/HomeTown/UI_Hometown_IconChange/Scroll/Scroll View/FaceIconGrid/FaceIcon_000: CHomeTown_FaceIconItem",
				"MenuPanel/HomeTown/UI_MissionIcon/Sprite: UIButton",
				"MenuPanel/HomeTown/UI_MissionIcon/NoticeIcon",
				"SharePartsPanel/Theater/UI_QuestTheater/ReferenceTalk/User_Name: UILabel",
				"MenuPanel/Rival/UI_RivalMenu/FollowerList_Sprite/NoticeIcon",
				"MenuPanel/MenuParts/UI_QuestStoryOpen/Window/CloseButton: UIButton",
				"MenuPanel/MenuParts/UI_QuestStoryOpen: CUIQuestStoryOpen" );
			MakeGodRankIcon( oGUI, "MenuPanel/HomeTown/UI_Hometown_head/GodRanking/UI_GodRankIcon" );
			MakeAll( oGUI,
				"MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView/Items: UICenterOnChild",
				"MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView/Items/Item00/Illust: UIEventTrigger UITexture",
				"MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView/Items/Item01/Illust: UIEventTrigger UITexture",
				"MenuPanel/MenuParts/InformationBanner/Banner/ScrollRoot/ScrollView/Items/Item02/Illust: UIEventTrigger UITexture",
				"MenuPanel/MenuParts/InformationBanner/Banner/SwitchingButton",
				"MenuPanel/MenuParts/InformationBanner/Banner: CUIPurchaseBannerController",
				"MenuPanel/MenuParts/InformationBanner: CUIInformationBanner",
				"SharePartsPanel/TroopsUnit/UI_TroopsUnit/UnitStone/BackButton: UIButton",
				"SharePartsPanel/TroopsUnit/UI_TroopsUnit/UnitStone/BlackPlate",
				"SharePartsPanel/TroopsUnit/UI_TroopsUnit/Title/Label: UILabel",
				"SharePartsPanel/TroopsUnit: CTroopsUnitDisp" );
			MakeAll( oGUI,
				"SharePartsPanel/InitialTroopsChoice/InitialTroopsChoice/Items/Battle: UIButton",
				"SharePartsPanel/InitialTroopsChoice/InitialTroopsChoice/Items/Occupation: UIButton",
				"SharePartsPanel/InitialTroopsChoice/InitialTroopsChoice/Items/Support: UIButton",
				"SharePartsPanel/InitialTroopsChoice: CUIInitialTroops",
				"SharePartsPanel/SNS/UI_SNS/LineIcon: UIButton",
				"SharePartsPanel/SNS/UI_SNS/TwitterIcon: UIButton",
				"SharePartsPanel/SNS/UI_SNS/TwitterIcon/ArcBerryGet: UISprite",
				"SharePartsPanel/SNS/UI_SNS/TwitterIcon/BG",
				"SharePartsPanel/SNS/UI_SNS/TwitterIcon_EnergyTank: UIButton",
				"SharePartsPanel/SNS/UI_SNS/Tweetwindow: UIEventTrigger",
				"SharePartsPanel/SNS/UI_SNS/InformationLink/OfficialTwitterButton: UIButton",
				"SharePartsPanel/SNS/UI_SNS/InformationLink/LobiButton: UIButton",
				"SharePartsPanel/SNS: CUISNS" );
			// The player page, which the home town closes.
			string sPage = "MenuPanel/PlayerPage/UI_Hometown_PlayerPage/";
			MakeAll( oGUI,
				"MenuPanel/PlayerPage: CPlayerPage CHomeTown_PlayerPage",
				sPage + "WordChange/Word/Sentence: UILabel UIInput",
				sPage + "Background",
				sPage + "BackButton: UIButton",
				sPage + "WordChange",
				sPage + "MainPage/Profile/SecondName/Change_Button: UIButton",
				sPage + "MainPage/Profile/SecondName/New",
				sPage + "MainPage/Profile/SecondName/Name: UILabel",
				sPage + "MainPage/Profile/FaceIcon: UIButton",
				sPage + "MainPage/Profile/FaceIcon/Change_Button: UIButton",
				sPage + "MainPage/Profile/FaceIcon/New",
				sPage + "MainPage/Profile/FaceIcon/Texture/UnitAura/Effect",
				sPage + "MainPage/Profile/FaceIcon/Texture/UnitAura: CUnitAura",
				sPage + "MainPage/Profile/FaceIcon/Event_ID: UILabel",
				sPage + "MainPage/Profile/FaceIcon/Texture: UITexture",
				sPage + "MainPage/Profile/Name/Name: UILabel",
				sPage + "MainPage/Profile/RankIcon/Rank: UILabel",
				sPage + "MainPage/Profile/RankIcon/Icon: UISprite",
				sPage + "MainPage/Profile/Average/BP: UILabel",
				sPage + "MainPage/Word/Change_Button: UIButton",
				sPage + "WordChange/BackButton: UIButton",
				sPage + "WordChange/DecisionButton: UIButton",
				sPage + "MainPage/Word/Sentence: UILabel",
				sPage + "MainPage/Follow/FollowButton: UIButton",
				sPage + "MainPage/Follow/BlockButton: UIButton",
				sPage + "MainPage/Follow/FollowLabel/FollowNum: UILabel",
				sPage + "MainPage/Follow/FollowerLabel/FollowerNum: UILabel",
				sPage + "MainPage/BattleRecordButton: UIButton",
				sPage + "BattleRecord/BackButton: UIButton" );
			MakeGodRankIcon( oGUI, sPage + "MainPage/Profile/RankIcon/UI_GodRankIcon" );
			for( int i = 1; i <= 9; i++ )
			{
				Make( oGUI, sPage + "BattleRecord/Profile/MiddleName" + ( ( i > 1 ) ? " " + i : "" ) + "/Count", typeof( UILabel ) );
			}
			// The tank's page, which the home town's tank reads.
			MakeAll( oGUI,
				"MenuPanel/Tank/UI_Hometown_Tank/TankExtensionEffect",
				"MenuPanel/Tank/UI_Hometown_Tank/Next_Get/Num: UILabel",
				"MenuPanel/Tank/UI_Hometown_Tank/Next_Get/NextLvNum: UILabel",
				"MenuPanel/Tank/UI_Hometown_Tank/Next_Get/NextLvNum/MaxLabel: UILabel",
				"MenuPanel/Tank/UI_Hometown_Tank/Next_Get/MaxNum: UILabel" );
			foreach( string sIcon in new string[]{ "Num/UI_GodRankIconBefore", "NextLvNum/UI_GodRankIconAfter", "MaxNum/UI_GodRankIconAfter" } )
			{
				MakeGodRankIcon( oGUI, "MenuPanel/Tank/UI_Hometown_Tank/Next_Get/" + sIcon );
			}
			MakeAll( oGUI,
				"MenuPanel/Tank/UI_Hometown_Tank/ListButton/Label: UIButton",
				"MenuPanel/Tank/UI_Hometown_Tank/GetButton/Label: UIButton",
				"MenuPanel/Tank/UI_Hometown_Tank/ChargeButton/Label: UIButton",
				"MenuPanel/Tank/UI_Hometown_Tank/ChargeTimerWindow/Label: UILabel",
				"MenuPanel/Tank/UI_Hometown_Tank/Tank_Header/GP/GP_point: UILabel",
				"MenuPanel/Tank/UI_Hometown_Tank/Tank_Footer/max: UILabel" );
			// The windows the home town opens as it sets up: season reward, login bonus, daily challenges.
			MakeGodRankIcon( oGUI, "SharePartsPanel/SeasonRewardWindow/SeasonRankingsWindow/SeasonDetail/UI_GodRankIcon" );
			MakeAll( oGUI,
				"SharePartsPanel/SeasonRewardWindow/SeasonRankingsWindow/SeasonDetail/Remuneration/Icon1/Number1: UILabel",
				"SharePartsPanel/SeasonRewardWindow/SeasonRankingsWindow/SeasonDetail/Remuneration/Icon2/Number2: UILabel",
				"SharePartsPanel/SeasonRewardWindow/SeasonRankingsWindow/SeasonDetail/Remuneration/Icon3/Number3: UILabel",
				"SharePartsPanel/SeasonRewardWindow/SeasonRankingsWindow/BackBlack: UIButton",
				"SharePartsPanel/SeasonRewardWindow: CSeasonRewardWindow",
				"MenuPanel/MenuParts/LoginBonusWindow: CUILoginBonus",
				"SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/BG: UIEventTrigger",
				"SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/Type: CNGUITweenReplayer",
				"SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/Type/Base",
				"SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/Type/Title" );
			for( int i = 1; i <= 3; i++ )
			{
				string sMission = "SharePartsPanel/TypeAchievementWindow/UI_TypeAchievementWindow/Type/Mission/Mission" + i;
				MakeAll( oGUI, sMission + "/NextChallenge/NextcountLabel: UILabel", sMission + "/Objective/Label: UILabel", sMission + "/ProgressBar/Progress", sMission + "/ProgressBar/Label: UILabel", sMission + "/ProgressBar: CProgressBar" );
			}
			Make( oGUI, "SharePartsPanel/TypeAchievementWindow", typeof( CUITypeAchivementWindow ) );
			// The settings menu the home town's config icon opens, and the menu's black background.
			MakeAll( oGUI,
				"MenuPanel/MenuBackParts/BackBlack",
				"MenuPanel/Config/UI_Config/Scroll: UIPanel UIScrollView",
				"MenuPanel/Config/UI_Config/ScrollBarHeight_Base: UIScrollBar" );
			Make( oGUI, "MenuPanel/Config/UI_Config/Scroll/ScrollView", typeof( BoxCollider ) ).GetComponent<BoxCollider>().size = Vector3.zero;
			foreach( string sItem in new string[]{ "01_OfficialWebSite", "02_Option", "03_CopyLight", "04_Account", "05_Support", "06_CChange" } )
			{
				MakeAll( oGUI, "MenuPanel/Config/UI_Config/Scroll/" + sItem + "_Sprite: UIButton", "MenuPanel/Config/UI_Config/Scroll/" + sItem + "_Sprite/Label: UILabel" );
			}
			Make( oGUI, "MenuPanel/Config", typeof( CConfig ) );
			// Panels are hidden until their section or window shows them.
			foreach( string sPanel in new string[]{ "MenuPanel/MenuBackParts/BackBlack", "MenuPanel/Config", "MenuPanel/HomeTown", "MenuPanel/Tank", "MenuPanel/PlayerPage", "MenuPanel/Rival", "SharePartsPanel/TroopsUnit", "SharePartsPanel/InitialTroopsChoice", "SharePartsPanel/SNS", "SharePartsPanel/SeasonRewardWindow", "MenuPanel/MenuParts/LoginBonusWindow", "SharePartsPanel/TypeAchievementWindow" } )
			{
				oGUI.transform.Find( sPanel ).gameObject.SetActive( false );
			}
		}

		/// <summary>A god rank icon: its number, name and sprite.</summary>
		private static void MakeGodRankIcon( GameObject oGUI, string sPath )
		{
			MakeAll( oGUI, sPath + "/RankNum: UILabel", sPath + "/RankNameLabel: UILabel", sPath + "/Icon: UISprite", sPath + ": CUIGodRankIcon" );
		}

		/// <summary>
		/// The quest theater (hidden until a talk opens it): the quest manager and its window on the root, and
		/// the windows it shows (talk, guide, system and mission notices, skip button, curtains, black board).
		/// </summary>
		private static void MakeTheater( GameObject oGUI )
		{
			GameObject oUI = Make( oGUI, "SharePartsPanel/Theater/UI_QuestTheater" );
			oUI.transform.parent.gameObject.AddComponent<CUITheater>();
			oUI.transform.parent.gameObject.AddComponent<CTheaterWindow>();
			oUI.transform.parent.gameObject.AddComponent<CQuestMan>();
			Make( oUI, "MissionWindow" );
			Make( oUI, "MainMissionStart/Text", typeof( UILabel ) );
			Make( oUI, "MainMissionCLEAR/Text", typeof( UILabel ) );
			Make( oUI, "MainMissionCLEAR/TeamBP", typeof( UILabel ) );
			Make( oUI, "MissionBonusCLEAR/Text", typeof( UILabel ) );
			foreach( string sBack in new string[]{ "Back_Add1", "Back_Add2", "Back_Add3" } )
			{
				Make( oUI, "SystemWindow/" + sBack, typeof( TweenColor ), typeof( TweenScale ), typeof( TweenScale ) );
			}
			Make( oUI, "SystemWindow/Back", typeof( TweenAlpha ), typeof( TweenAlpha ), typeof( TweenScale ) );
			Make( oUI, "SystemWindow/Back/Countdown", typeof( UILabel ) );
			Make( oUI, "SystemWindow/Text", typeof( UILabel ), typeof( TweenAlpha ), typeof( TweenAlpha ), typeof( TweenScale ) );
			Make( oUI, "SystemWindow/MissionClearStamp/MissionClearStamp_Add" );
			Make( oUI, "SystemWindow/MissionClearStamp/MissionClearStamp_Add2" );
			Make( oUI, "TalkWindow", typeof( UISprite ), typeof( TweenScale ), typeof( TweenColor ), typeof( TweenAlpha ) );
			Make( oUI, "TalkWindow/Team_colors", typeof( UISprite ) );
			Make( oUI, "TalkWindow/FaceIcon", typeof( UITexture ) );
			Make( oUI, "Opeko_TalkWindow", typeof( UISprite ), typeof( TweenScale ), typeof( TweenColor ), typeof( TweenAlpha ) );
			Make( oUI, "Opeko_TalkWindow/TalkText/HelpContainer" );
			Make( oUI, "Opeko_TalkWindow/Opeko_FaceIcon", typeof( UISprite ) );
			Make( oUI, "Opeko_TalkWindow/Supporter_FaceIcon" );
			Make( oUI, "Opeko_TalkWindow/Third_FaceIcon", typeof( UITexture ) );
			Make( oUI, "Opeko_TalkWindow/FaceLabel_NoFace", typeof( UILabel ) );
			foreach( string sWindow in new string[]{ "TalkWindow", "Opeko_TalkWindow" } )
			{
				Make( oUI, sWindow + "/TalkText", typeof( UILabel ) );
				Make( oUI, sWindow + "/FaceLabel", typeof( UILabel ) );
				Make( oUI, sWindow + "/End_Mark", typeof( TweenPosition ) );
			}
			Make( oUI, "SkipButtonPanel/SkipButton", typeof( UIButton ), typeof( BoxCollider ) ).GetComponent<BoxCollider>().size = Vector3.zero;
			// A tap anywhere moves the talk on.
			Make( oUI, "NextCollider", typeof( BoxCollider ) ).GetComponent<BoxCollider>().size = new Vector3( Screen.width, Screen.height, 0 );
			Make( oUI, "SelectWindow/SelectBase" );
			for( int i = 0; i < 5; i++ )
			{
				Make( oUI, "SelectWindow/Select" + i + "/ButtonLabel", typeof( UILabel ) );
			}
			Make( oUI, "Opeko_Sprite/Opeko_base", typeof( UISprite ) );
			Make( oUI, "Opeko_Sprite/Opeko_Parts", typeof( UISprite ) );
			Make( oUI, "Opeko_Sprite/Opeko_Special" );
			Make( oUI, "TopCurtainContainer", typeof( TweenPosition ) );
			Make( oUI, "BottomCurtainContainer", typeof( TweenPosition ) );
			Make( oUI, "BlockCollider" );
			Make( oUI, "InformationWindow/Window/Text", typeof( UILabel ) );
			Make( oUI, "ChooseYesNo/Yes_Frame", typeof( UIButton ) );
			Make( oUI, "ChooseYesNo/No_Frame", typeof( UIButton ) );
			Make( oUI, "CreateUI" );
			Make( oUI, "BlackBoard", typeof( UISprite ) );
			// Shown when a quest or tutorial talk opens it.
			oUI.transform.parent.gameObject.SetActive( false );
		}

		/// <summary>
		/// Creates each object of the table under oParent: a line is its path, then ':' and the names of its
		/// components (classes of the client, NGUI or Unity), if any; a component the object has already (a
		/// panel the tables of other menus make too) is not added again.
		/// </summary>
		private static void MakeAll( GameObject oParent, params string[] asLine )
		{
			foreach( string sLine in asLine )
			{
				string[] asPart = sLine.Split( ':' );
				GameObject oObj = Make( oParent, asPart[0].Trim() );
				if( asPart.Length > 1 )
				{
					foreach( string sType in asPart[1].Split( ' ', StringSplitOptions.RemoveEmptyEntries ) )
					{
						Type t = TypeOf( sType );
						if( !Array.Exists( oObj.GetComponents<Component>(), c => c.GetType() == t ) )
						{
							oObj.AddComponent( t );
						}
					}
				}
			}
		}

		/// <summary>The component class of that name in the client, NGUI or Unity.</summary>
		private static Type TypeOf( string sName )
		{
			foreach( System.Reflection.Assembly cAssembly in new System.Reflection.Assembly[]{ typeof( CMenuMan ).Assembly, typeof( GameObject ).Assembly } )
			{
				foreach( Type t in cAssembly.GetTypes() )
				{
					if( t.Name == sName && typeof( Component ).IsAssignableFrom( t ) )
					{
						return t;
					}
				}
			}
			throw new ArgumentException( "no component class " + sName );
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
						// Placed in its parent's space, as a scene's object keeps its local place and size.
						oNew.transform.SetParent( tParent, false );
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
