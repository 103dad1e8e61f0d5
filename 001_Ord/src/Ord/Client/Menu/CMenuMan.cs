/*
 * Keeps one scene-wide manager that creates screen sections by name, forwards frame updates and
 * button clicks to the current one, and finds and toggles the scene's roots, 3D cameras and loaded
 * battle map. Awake records the instance, caches roots while they are still active, binds a map
 * already merged into the scene, builds the header, takes the town camera's controller and
 * registers section types by reflection. Start then switches to the highest-priority start-up
 * section. ReloadMap runs a coroutine that can fade out, skips reloading the same map, destroys
 * the old roots, loads facility and map scenes and binds them. Root getters search lazily, only
 * while their cached field is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Ord.Common;
using Ord.Client.Battle;
using Ord.Client.Render;
using Ord.Client.Render.Header;

namespace Ord.Client.Menu
{
	/// <summary>
	/// 画面(セクション)の管理と、メインシーンのルート・カメラ・マップの切り替え
	/// </summary>
	public class CMenuMan : MonoBehaviour
	{
		/// <summary>3Dカメラの種類</summary>
		public enum eCAMERATYPE
		{
			/// <summary>
			/// GetCameraObject maps HOMETOWN to the TownCamera child of the hometown root, and
			/// WORLDMAP and BATTLEFIELD to objects found by name; Set3DCamera walks every value.
			/// </summary>
			HOMETOWN,
			WORLDMAP,
			BATTLEFIELD,
		}

		//--------------------------------------------------
		// シーン中のオブジェクト名
		//--------------------------------------------------
		private const string NAME_ROOTGUI			= "UI Root";
		/// <summary>
		/// Passed to GameObject.Find, which returns only active objects; NAME_HOMETOWN,
		/// NAME_TOWNCAMERA, NAME_WORLDMAPMODEL and NAME_COLLISION are instead looked up with
		/// Transform.Find under a parent already found.
		/// </summary>
		private const string NAME_TITLEROOT			= "Title Root";
		private const string NAME_HOMETOWNROOT		= "Hometown Root";
		private const string NAME_HOMETOWN			= "HometownFacility";
		private const string NAME_TOWNCAMERA		= "TownCamera";
		private const string NAME_WORLDMAPROOT		= "WorldMap Root";
		private const string NAME_WORLDMAPCAMERA	= "WorldMapCamera";
		private const string NAME_WORLDMAPMODEL		= "WorldMapModel";
		private const string NAME_GAMEROOT			= "GameRoot";
		private const string NAME_GAMECAMERA		= "GameCamera";
		private const string NAME_ROOTNAVI			= "RootNavi";
		private const string NAME_ROOTGUI3DTEXT		= "RootGUI3DText";
		private const string NAME_BATTLEGUIDE		= "BattleGuide";
		private const string NAME_COLLISION			= "Collision";
		/// <summary>
		/// Paths relative to UI Root, resolved by GetGUIParts with Transform.Find, which also
		/// reaches inactive children.
		/// </summary>
		private const string PATH_HEADER			= "SharePartsPanel/Header";
		private const string PATH_QUESTROOT			= "SharePartsPanel/Theater";
		private const string PATH_QUESTTHEATER		= "SharePartsPanel/Theater/UI_QuestTheater";
		private const string PATH_UNITDETAIL		= "SharePartsPanel/UnitDetails";
		private const string PATH_DECKAREA			= "MenuPanel/DeckEdit/DeckArea";
		private const string PATH_DECKUIEDIT		= "MenuPanel/DeckEdit/UI_DeckEdit";
		private const string PATH_DETAILPOINT		= "MenuPanel/DeckEdit/UI_DeckEdit/UI_DetailPoint";
		private const string PATH_BACKBLACK			= "MenuPanel/MenuBackParts/BackBlack";

		/// <summary>
		/// Set in Awake, so a later manager's Awake replaces it; OnDestroy clears it only while it
		/// still points at the destroyed manager.
		/// </summary>
		private static CMenuMan s_instance = null;
		public static CMenuMan Instance
		{
			get { return s_instance; }
		}

		/// <summary>ヘッダー</summary>
		public static CMenuHeader Header
		{
			// Null both when no manager exists and when Awake found no header part.
			get { return ( s_instance != null ) ? s_instance.m_cHeader : null; }
		}
		public CMenuHeader m_cHeader = null;

		/// <summary>メニューの背景を黒にする(MenuBackParts/BackBlack を出す・消す)</summary>
		public static bool BackBlack
		{
			set
			{
				// Without a manager the value is dropped; a missing BackBlack part is ignored by
				// SetActive.
				if( s_instance != null )
				{
					SetActive( s_instance.GetGUIParts( PATH_BACKBLACK ), value );
				}
			}
		}

		/// <summary>最初のセクションまで起動した</summary>
		private static bool s_bBootSection = false;

		/// <summary>セクション名 → クラス(起動時に一度だけ登録)</summary>
		private static Dictionary<string, Type> s_dicSectType = null;

		/// <summary>作ったセクション(名前ごとに一つ)</summary>
		private Dictionary<string, CSect_Base> m_dicSect = new Dictionary<string, CSect_Base>();

		/// <summary>現在のセクション</summary>
		public CSect_Base CurrentSect { get; private set; }
		/// <summary>現在のセクション名</summary>
		public string NowSect { get; private set; }
		/// <summary>一つ前のセクション名</summary>
		public string LastSect { get; private set; }
		/// <summary>プレイ終了中(シーンのオブジェクトに触らない)</summary>
		public bool StopPlaymode = false;

		/// <summary>対戦の種類</summary>
		public eBATTLEMODE BattleMode = eBATTLEMODE.UNKNOWN;
		/// <summary>イベント対戦のフィールドモード</summary>
		public FieldMode FieldMode;

		/// <summary>現在の3Dカメラの操作</summary>
		public CViewerCameraCore ViewController { get; private set; }
		/// <summary>読み込んだ対戦マップのクエスト設定</summary>
		public CQuestSetting QuestSetting { get; private set; }
		/// <summary>読み込んだ対戦マップのマップ設定</summary>
		public CMapSetting MapSetting { get; private set; }
		/// <summary>読み込んだ地形シーンのルート</summary>
		public GameObject MapRoot { get; private set; }
		/// <summary>読み込んだ施設シーンのルート</summary>
		public GameObject FacilityRoot { get; private set; }
		/// <summary>地形の当たり</summary>
		public GameObject Collision { get; private set; }
		/// <summary>地形の当たりの一番高いところ</summary>
		public float CollisionMaxY { get; private set; }

		/// <summary>
		/// 0 means no map is loaded; CoReloadMap compares against it to skip a reload of the same
		/// map.
		/// </summary>
		private int m_iLoadedMapID = 0;
		private bool m_bLoadingMap = false;

		private GameObject m_oRootGUI;
		private GameObject m_oTitleRoot;
		private GameObject m_oHomeTownRoot;
		private GameObject m_oHomeTown;
		private GameObject m_oWorldMapRoot;
		private GameObject m_oWorldMapCamera;
		private GameObject m_oGameRoot;
		private GameObject m_oGameCamera;
		private GameObject m_oRootNavi;
		private GameObject m_oRootGUI3DText;
		private GameObject m_oBattleGuide;

		//--------------------------------------------------
		// 起動
		//--------------------------------------------------
		private void Awake()
		{
			s_instance = this;
			// Reset so BootSection reports false until this manager's Start has run.
			s_bBootSection = false;

			// 非アクティブになる前にシーンのルートを控えておく
			FindSceneRoots();
			// 開発用のシーン(CSceneMerger)には選んだマップのシーンがマージされている
			if( CSceneMerger.Instance != null && CSceneMerger.Instance.CurrentMapData != null )
			{
				// Binds the merged facility and map roots so the map can be used without
				// ReloadMap.
				BindBattleScene( CSceneMerger.Instance.CurrentMapData.m_sFacilityScene, CSceneMerger.Instance.CurrentMapData.m_sMapScene );
			}
			GameObject oHeader = GetGUIParts( PATH_HEADER );
			// The header stays null when PATH_HEADER is missing, and callers of Header must allow
			// for that.
			m_cHeader = ( oHeader != null ) ? new CMenuHeader( oHeader ) : null;
			// カメラを切り替えるまではホームタウンのカメラ
			GameObject oTownCamera = GetCameraObject( eCAMERATYPE.HOMETOWN );
			// Stays null if there is no town camera or it lacks a controller; Set3DCamera replaces
			// it later.
			ViewController = ( oTownCamera != null ) ? oTownCamera.GetComponent<CViewerCameraCore>() : null;

			// Runs once per loaded code domain, because s_dicSectType stays set; a later manager
			// reuses the same table.
			RegistSections();
		}

		private void Start()
		{
			CRenderManager.Initialize();

			// 起動リストの優先度が一番高いセクションから始める
			List<CStartUpList> lsStartUp = new List<CStartUpList>( OrdStartUpResist.s_Names );
			lsStartUp.Sort( ( a, b ) => b.m_iPriority.CompareTo( a.m_iPriority ) );
			if( lsStartUp.Count > 0 )
			{
				ChangeSect( lsStartUp[0].m_sName );
			}
			// Set even when the list is empty or ChangeSect found no section.
			s_bBootSection = true;
		}

		/// <summary>
		/// CSect_Base の派生クラスを [OrdMenuResist] の名前で登録する(属性を読むと名前リストに追加されるので一度だけ)
		/// </summary>
		private static void RegistSections()
		{
			if( s_dicSectType != null )
			{
				return;
			}
			s_dicSectType = new Dictionary<string, Type>();
			// Cleared before the scan so the lists hold only entries added by the attributes read
			// below.
			OrdMenuResist.s_Names.Clear();
			OrdStartUpResist.Clear();

			Type[] aTypes;
			try
			{
				aTypes = typeof( CSect_Base ).Assembly.GetTypes();
			}
			catch( ReflectionTypeLoadException e )
			{
				// The array holds null for each type that failed to load; the loop skips those.
				aTypes = e.Types;
			}
			foreach( Type t in aTypes )
			{
				// Only concrete subclasses of CSect_Base can be created by GetSect.
				if( t == null || t.IsAbstract || !t.IsSubclassOf( typeof( CSect_Base ) ) )
				{
					continue;
				}
				foreach( OrdMenuResist cAttr in t.GetCustomAttributes( typeof( OrdMenuResist ), false ) )
				{
					// A class may carry several names; if two classes share a name, the one met
					// later in the scan wins.
					s_dicSectType[cAttr.Name] = t;
				}
				// The returned array is discarded; the call only has the start-up attributes
				// instantiated so Start can read OrdStartUpResist.s_Names.
				t.GetCustomAttributes( typeof( OrdStartUpResist ), false );
			}
		}

		/// <summary>
		/// 最初のセクションまで起動したか
		/// </summary>
		public static bool BootSection()
		{
			return s_bBootSection;
		}

		private void OnApplicationQuit()
		{
			// Set before OnSeparate so the section, while detaching, can tell the scene is
			// shutting down.
			StopPlaymode = true;
			if( CurrentSect != null )
			{
				CurrentSect.OnSeparate();
			}
		}

		private void OnDestroy()
		{
			// Another manager may already own the instance; clearing it then would orphan that
			// one.
			if( s_instance == this )
			{
				s_instance = null;
				s_bBootSection = false;
			}
		}

		//--------------------------------------------------
		// セクション
		//--------------------------------------------------
		/// <summary>
		/// セクションを切り替える：今のセクションを外し、LastSect に残し、新しいセクションを付けて返す
		/// </summary>
		public CSect_Base ChangeSect( string sName )
		{
			CSect_Base cNext = GetSect( sName );
			// An unknown name leaves the current section attached and NowSect and LastSect
			// unchanged.
			if( cNext == null )
			{
				Debug.LogError( "ChangeSect: no section " + sName );
				return null;
			}

			// During OnSeparate CurrentSect still points at the old section; OnBind runs after the
			// switch so the new one is already current. Switching to the name already shown reuses
			// the same instance: it is separated, bound again, and LastSect becomes equal to
			// NowSect.
			if( CurrentSect != null )
			{
				CurrentSect.OnSeparate();
			}
			LastSect = NowSect;
			NowSect = sName;
			CurrentSect = cNext;
			cNext.OnBind();
			return cNext;
		}

		private CSect_Base GetSect( string sName )
		{
			CSect_Base cSect;
			if( sName == null )
			{
				return null;
			}
			// One instance per name, created on first request through a public parameterless
			// constructor and kept for the manager's lifetime, so a section's fields survive
			// leaving and re-entering it.
			if( !m_dicSect.TryGetValue( sName, out cSect ) )
			{
				Type t;
				if( !s_dicSectType.TryGetValue( sName, out t ) )
				{
					return null;
				}
				cSect = (CSect_Base)Activator.CreateInstance( t );
				m_dicSect.Add( sName, cSect );
			}
			return cSect;
		}

		private void Update()
		{
			if( CurrentSect != null )
			{
				// Sections are plain objects, not components, so their per-frame work runs only
				// through this forwarding.
				CurrentSect.Update();
			}
		}

		private void FixedUpdate()
		{
			if( CurrentSect != null )
			{
				CurrentSect.FixedUpdate();
			}
		}

		/// <summary>
		/// セクションのボタンから呼ばれる：押されたボタンを現在のセクションに渡す
		/// </summary>
		public void OnClickButton()
		{
			// UIButton.current is the NGUI button whose click is being handled; sections receive
			// its instance ID and match it against their own buttons.
			if( CurrentSect != null && UIButton.current != null )
			{
				CurrentSect.OnButtonClick( UIButton.current.GetInstanceID() );
			}
		}

		/// <summary>画面名(ヘッダーに出す)</summary>
		public string InformationText
		{
			set
			{
				// Without a header the caption is dropped.
				if( m_cHeader != null )
				{
					m_cHeader.Caption = value;
				}
			}
		}

		//--------------------------------------------------
		// GUI
		//--------------------------------------------------
		/// <summary>
		/// GUIルート下のパーツ(非アクティブも含む)。なければ null
		/// </summary>
		public GameObject GetGUIParts( string sPath )
		{
			if( RootGUI == null )
			{
				return null;
			}
			// A slash path walks down level by level; any missing step gives null.
			Transform tParts = RootGUI.transform.Find( sPath );
			return ( tParts != null ) ? tParts.gameObject : null;
		}

		private static GameObject FindRoot( ref GameObject oRoot, string sName )
		{
			// Unity's == treats a destroyed object as null, so a destroyed root is searched for
			// again; an inactive root not yet cached stays null until it becomes active.
			if( oRoot == null )
			{
				oRoot = GameObject.Find( sName );
			}
			return oRoot;
		}

		private static GameObject FindChild( GameObject oParent, string sName )
		{
			Transform tChild = ( oParent != null ) ? oParent.transform.Find( sName ) : null;
			return ( tChild != null ) ? tChild.gameObject : null;
		}

		private void FindSceneRoots()
		{
			// Runs in Awake, before sections deactivate roots, so later toggles work on cached
			// references that Find could no longer reach.
			FindRoot( ref m_oRootGUI, NAME_ROOTGUI );
			FindRoot( ref m_oTitleRoot, NAME_TITLEROOT );
			FindRoot( ref m_oHomeTownRoot, NAME_HOMETOWNROOT );
			FindRoot( ref m_oWorldMapRoot, NAME_WORLDMAPROOT );
			FindRoot( ref m_oWorldMapCamera, NAME_WORLDMAPCAMERA );
			FindRoot( ref m_oGameRoot, NAME_GAMEROOT );
			FindRoot( ref m_oGameCamera, NAME_GAMECAMERA );
			FindRoot( ref m_oRootNavi, NAME_ROOTNAVI );
			FindRoot( ref m_oRootGUI3DText, NAME_ROOTGUI3DTEXT );
			FindRoot( ref m_oBattleGuide, NAME_BATTLEGUIDE );
		}

		public GameObject RootGUI { get { return FindRoot( ref m_oRootGUI, NAME_ROOTGUI ); } }
		/// <summary>GUIのカメラ</summary>
		public Camera NGUICamera { get { return FindInChildren<Camera>( RootGUI ); } }
		public GameObject RootGUI3DText { get { return FindRoot( ref m_oRootGUI3DText, NAME_ROOTGUI3DTEXT ); } }
		public Transform TRootGUI3DText { get { return ( RootGUI3DText != null ) ? RootGUI3DText.transform : null; } }
		public GameObject TitleRoot { get { return FindRoot( ref m_oTitleRoot, NAME_TITLEROOT ); } }
		/// <summary>ホームタウンの施設</summary>
		public GameObject HomeTown
		{
			get
			{
				if( m_oHomeTown == null )
				{
					// Cached only once found; the search repeats while the root or child is
					// missing.
					m_oHomeTown = FindChild( FindRoot( ref m_oHomeTownRoot, NAME_HOMETOWNROOT ), NAME_HOMETOWN );
				}
				return m_oHomeTown;
			}
		}
		/// <summary>ワールドマップ</summary>
		public GameObject WorldMapUI { get { return FindRoot( ref m_oWorldMapRoot, NAME_WORLDMAPROOT ); } }
		/// <summary>ワールドマップのモデル(なければ null)</summary>
		public GameObject WorldMapModel { get { return FindChild( WorldMapUI, NAME_WORLDMAPMODEL ); } }
		/// <summary>対戦オブジェクトのルート</summary>
		public GameObject GameRoot { get { return FindRoot( ref m_oGameRoot, NAME_GAMEROOT ); } }
		public Transform RootTrs { get { return ( GameRoot != null ) ? GameRoot.transform : null; } }
		/// <summary>パーティのナビ表示のルート</summary>
		public GameObject RootNavi { get { return FindRoot( ref m_oRootNavi, NAME_ROOTNAVI ); } }
		/// <summary>対戦のカメラ</summary>
		public Camera GameCamera
		{
			get
			{
				GameObject oCamera = FindRoot( ref m_oGameCamera, NAME_GAMECAMERA );
				// Null when the object is missing or has no Camera component.
				return ( oCamera != null ) ? oCamera.GetComponent<Camera>() : null;
			}
		}
		/// <summary>対戦ガイド(チュートリアルのFSM)</summary>
		public GameObject BattleGuide { get { return FindRoot( ref m_oBattleGuide, NAME_BATTLEGUIDE ); } }
		/// <summary>クエストの会話ウィンドウ</summary>
		public GameObject QuestRoot { get { return GetGUIParts( PATH_QUESTROOT ); } }
		public GameObject QuestTheater { get { return GetGUIParts( PATH_QUESTTHEATER ); } }
		public GameObject UnitDetail { get { return GetGUIParts( PATH_UNITDETAIL ); } }
		public GameObject DeckArea { get { return GetGUIParts( PATH_DECKAREA ); } }
		public GameObject DeckUIEdit { get { return GetGUIParts( PATH_DECKUIEDIT ); } }
		public GameObject DetailPoint { get { return GetGUIParts( PATH_DETAILPOINT ); } }

		/// <summary>クエスト(シングルプレイ)か</summary>
		public bool IsQuest()
		{
			return BattleMode == eBATTLEMODE.SINGLE;
		}

		//--------------------------------------------------
		// シーンの切り替え
		//--------------------------------------------------
		private static void SetActive( GameObject oObj, bool bActive )
		{
			// Every toggle below ignores a missing object instead of throwing.
			if( oObj != null )
			{
				oObj.SetActive( bActive );
			}
		}

		public void SetTitle( bool bActive )
		{
			SetActive( TitleRoot, bActive );
		}

		public void SetHomeTown( bool bActive )
		{
			// Toggles the whole hometown root, including the town camera under it.
			SetActive( FindRoot( ref m_oHomeTownRoot, NAME_HOMETOWNROOT ), bActive );
		}

		public void SetWorldMap( bool bActive )
		{
			SetActive( WorldMapUI, bActive );
		}

		/// <summary>クエストの会話ウィンドウを出す・消す</summary>
		public void SetQuestWindow( bool bActive )
		{
			SetActive( QuestRoot, bActive );
			// Both objects are toggled because activating the parent alone would leave the child's
			// own active state as it was.
			SetActive( QuestTheater, bActive );
		}

		/// <summary>ブリーフィング画面を出す・消す</summary>
		public void SetBriefingRoom( bool bActive )
		{
			// Finds the room even while inactive; only the first one found is toggled.
			CBriefingRoom cRoom = FindInChildren<CBriefingRoom>( RootGUI );
			if( cRoom != null )
			{
				cRoom.gameObject.SetActive( bActive );
			}
		}

		/// <summary>
		/// 読み込み済みのマップで対戦を始める / 対戦のマップを隠す
		/// </summary>
		public void SetBattleScene( bool bActive )
		{
			// Hiding only deactivates the map and facility roots; they stay loaded, so LoadedMapID
			// is unchanged.
			if( bActive )
			{
				CMapMan.Instance.GameInit();
			}
			else
			{
				SetMapRoot( false );
				SetFacilityRoot( false );
			}
		}

		/// <summary>
		/// マップを読み込みながら対戦を始める
		/// </summary>
		public void SetBattleSceneLoad()
		{
			CMapMan.Instance.GameInitSceneLoad();
		}

		public void SetMapRoot( bool bActive )
		{
			SetActive( MapRoot, bActive );
		}

		/// <summary>
		/// 施設を出す・消す。bRestart なら出ているものも一度消して出し直す
		/// </summary>
		public void SetFacilityRoot( bool bActive, bool bRestart = false )
		{
			if( FacilityRoot == null )
			{
				return;
			}
			// With bRestart, an active facility is turned off and on so its components run
			// OnDisable and OnEnable again; when inactive it is simply activated.
			if( bRestart && bActive && FacilityRoot.activeSelf )
			{
				FacilityRoot.SetActive( false );
			}
			FacilityRoot.SetActive( bActive );
		}

		/// <summary>地形の描画(当たり以外)</summary>
		public void SetMapMesh( bool bRender )
		{
			if( MapRoot == null )
			{
				return;
			}
			// Renderers under Collision are skipped so DispCollision alone controls them; inactive
			// objects are included.
			foreach( Renderer cRenderer in MapRoot.GetComponentsInChildren<Renderer>( true ) )
			{
				if( !IsUnder( cRenderer.transform, Collision ) )
				{
					cRenderer.enabled = bRender;
				}
			}
		}

		/// <summary>地形の当たりを有効にする</summary>
		public void SetCollision( bool bActive )
		{
			SetActive( Collision, bActive );
		}

		/// <summary>地形の当たりを描画する(デバッグ)</summary>
		public void DispCollision( bool bDisp )
		{
			if( Collision == null )
			{
				return;
			}
			foreach( Renderer cRenderer in Collision.GetComponentsInChildren<Renderer>( true ) )
			{
				cRenderer.enabled = bDisp;
			}
		}

		public void SetFogOfWar( bool bActive )
		{
			// Without a fog-of-war controller the call does nothing.
			COrdFogOfWarController cFoW = CRenderManager.FoW;
			if( cFoW != null )
			{
				cFoW.gameObject.SetActive( bActive );
			}
		}

		//--------------------------------------------------
		// 3Dカメラ
		//--------------------------------------------------
		private GameObject GetCameraObject( eCAMERATYPE eType )
		{
			switch( eType )
			{
			case eCAMERATYPE.HOMETOWN:		return FindChild( FindRoot( ref m_oHomeTownRoot, NAME_HOMETOWNROOT ), NAME_TOWNCAMERA );
			case eCAMERATYPE.WORLDMAP:		return FindRoot( ref m_oWorldMapCamera, NAME_WORLDMAPCAMERA );
			case eCAMERATYPE.BATTLEFIELD:	return FindRoot( ref m_oGameCamera, NAME_GAMECAMERA );
			}
			return null;
		}

		/// <summary>
		/// 使う3Dカメラを切り替える(他のカメラは止める)
		/// </summary>
		public void Set3DCamera( eCAMERATYPE eType )
		{
			// Enables the Camera and controller of the chosen type only and disables the others.
			// ViewController changes only when the chosen camera has a controller.
			foreach( eCAMERATYPE eCamera in Enum.GetValues( typeof( eCAMERATYPE ) ) )
			{
				GameObject oCamera = GetCameraObject( eCamera );
				if( oCamera == null )
				{
					continue;
				}
				bool bUse = ( eCamera == eType );
				Camera cCamera = oCamera.GetComponent<Camera>();
				if( cCamera != null )
				{
					cCamera.enabled = bUse;
				}
				CViewerCameraCore cCore = oCamera.GetComponent<CViewerCameraCore>();
				if( cCore != null )
				{
					cCore.enabled = bUse;
					if( bUse )
					{
						ViewController = cCore;
					}
				}
			}
		}

		/// <summary>3Dカメラをタッチで動かせるようにする</summary>
		public void Set3DCameraControl( bool bControl )
		{
			if( ViewController != null )
			{
				ViewController.SetCameraCanMoveFlag( bControl );
			}
		}

		public bool Get3DCameraControl()
		{
			// False when no camera controller is set.
			return ( ViewController != null ) && ViewController.GetCameraCanMoveFlag();
		}

		//--------------------------------------------------
		// 対戦マップ
		//--------------------------------------------------
		/// <summary>
		/// 対戦マップを読み込み直す(同じマップが読み込み済みなら何もしない)。bFade なら fFadeTime でフェードアウトしてから
		/// </summary>
		public void ReloadMap( int iMapID, float fFadeTime, bool bFade )
		{
			// Raised before the coroutine starts so IsLoadingMap is true at once; callers poll it
			// to learn when loading ends.
			m_bLoadingMap = true;
			StartCoroutine( CoReloadMap( iMapID, fFadeTime, bFade ) );
		}

		private IEnumerator CoReloadMap( int iMapID, float fFadeTime, bool bFade )
		{
			if( bFade )
			{
				CFadeManager.FadeOut( fFadeTime );
				// The wait uses scaled time, matching fFadeTime.
				yield return new WaitForSeconds( fFadeTime );
			}

			// Checked after the fade, so ReloadMap(12, 0.5f, true) with map 12 loaded fades out
			// for 0.5 s and returns.
			if( iMapID == m_iLoadedMapID && MapRoot != null )
			{
				m_bLoadingMap = false;
				yield break;
			}

			// Destroy takes effect at the end of the frame; MapLoadReset drops the references now
			// and lowers the flag, which the next line raises again.
			if( MapRoot != null ) Destroy( MapRoot );
			if( FacilityRoot != null ) Destroy( FacilityRoot );
			MapLoadReset();
			m_bLoadingMap = true;

			bool bResult = false;
			if( CSceneMerger.Instance != null )
			{
				// 開発用：シーンを直接読み込む
				CSceneMerger.Instance.CurrentMapID = iMapID;
				CSceneMerger.CMapData cData = CSceneMerger.Instance.CurrentMapData;
				if( cData != null )
				{
					// Facility then map, loaded additively one after the other, each awaited
					// before the next starts.
					AsyncOperation cFacilityOp = SceneManager.LoadSceneAsync( cData.m_sFacilityScene, LoadSceneMode.Additive );
					while( cFacilityOp != null && !cFacilityOp.isDone ) yield return null;
					AsyncOperation cMapOp = SceneManager.LoadSceneAsync( cData.m_sMapScene, LoadSceneMode.Additive );
					while( cMapOp != null && !cMapOp.isDone ) yield return null;
					// A null operation means the scene could not be loaded and counts as failure.
					bResult = ( cFacilityOp != null && cMapOp != null );
					if( bResult )
					{
						BindBattleScene( cData.m_sFacilityScene, cData.m_sMapScene );
					}
				}
			}
			else
			{
				MMapMasterData cMapData;
				MMapMaster.Instance.TryGetMasterData( iMapID, out cMapData );
				if( cMapData != null )
				{
					// Scene names are the last segment of the master's paths; the map name is
					// stored in CMapInfo before loading.
					string sMapScene = LastPathName( cMapData.Id_map );
					if( CMapInfo.Instance != null )
					{
						CMapInfo.Instance.m_MapData = cMapData;
						CMapInfo.Instance.m_MapName = sMapScene;
					}
					bool bDone = false;
					// The callback reports success and ends the wait loop below.
					CAssetBundleManager.Instance.AssetBundleBattleSceneLoad( LastPathName( cMapData.Id_facility ), sMapScene, ( bOk ) => { bResult = bOk; bDone = true; } );
					while( !bDone ) yield return null;
				}
			}

			if( bResult )
			{
				// On failure m_iLoadedMapID stays 0 from MapLoadReset, so the next request for the
				// same ID loads again.
				m_iLoadedMapID = iMapID;
			}
			else
			{
				Debug.LogError( "ReloadMap failed : " + iMapID );
			}
			m_bLoadingMap = false;
		}

		private static string LastPathName( string sPath )
		{
			int iEnd = sPath.LastIndexOf( "/" );
			// "a/b/c" gives "c"; a path without a slash is returned whole.
			return ( iEnd != -1 ) ? sPath.Remove( 0, iEnd + 1 ) : sPath;
		}

		/// <summary>
		/// 施設・地形のシーンを読み込んだ：ルートと設定を控える(ルートはシーン名のオブジェクト)
		/// </summary>
		internal void BindBattleScene( string sFacilitySceneName, string sMapSceneName )
		{
			// Roots are found by the scene's name, so each scene's root object must be active and
			// named like its scene.
			FacilityRoot = GameObject.Find( sFacilitySceneName );
			MapRoot = GameObject.Find( sMapSceneName );

			// The facility scene is searched first, then the map scene.
			QuestSetting = FindInRoots<CQuestSetting>();
			MapSetting = FindInRoots<CMapSetting>();

			Collision = FindChild( MapRoot, NAME_COLLISION );
			CollisionMaxY = 0.0f;
			if( Collision != null )
			{
				// bFirst lets the first collider set the height, so colliders topping at -2 and -5
				// give -2 instead of staying at 0; with no colliders it stays 0.
				bool bFirst = true;
				foreach( Collider cCollider in Collision.GetComponentsInChildren<Collider>( true ) )
				{
					float fMaxY = cCollider.bounds.max.y;
					if( bFirst || fMaxY > CollisionMaxY )
					{
						CollisionMaxY = fMaxY;
						bFirst = false;
					}
				}
			}

			if( CMapInfo.Instance != null && CMapInfo.Instance.m_MapData != null )
			{
				// Takes the ID from CMapInfo when set; CoReloadMap overwrites it with the
				// requested ID after a successful load.
				m_iLoadedMapID = CMapInfo.Instance.m_MapData.ID;
			}
		}

		private T FindInRoots<T>() where T : UnityEngine.Component
		{
			T cComp = FindInChildren<T>( FacilityRoot );
			// Null when neither root holds such a component.
			return ( cComp != null ) ? cComp : FindInChildren<T>( MapRoot );
		}

		/// <summary>子孫(非アクティブも含む)の最初のコンポーネント</summary>
		private static T FindInChildren<T>( GameObject oRoot ) where T : UnityEngine.Component
		{
			T[] acComp = ( oRoot != null ) ? oRoot.GetComponentsInChildren<T>( true ) : null;
			// Includes inactive descendants and the root itself; null when the root is missing or
			// nothing is found.
			return ( acComp != null && acComp.Length > 0 ) ? acComp[0] : null;
		}

		/// <summary>tChild が oParent(含む)の下にあるか</summary>
		private static bool IsUnder( Transform tChild, GameObject oParent )
		{
			// oParent itself counts as above the child; a null parent always gives false.
			for( Transform t = tChild; oParent != null && t != null; t = t.parent )
			{
				if( t == oParent.transform )
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// マップの読み込み状態を消す(ルートを破棄した後に呼ぶ)
		/// </summary>
		public void MapLoadReset()
		{
			// Also used by CoReloadMap between destroying the old roots and loading the new ones.
			MapRoot = null;
			FacilityRoot = null;
			QuestSetting = null;
			MapSetting = null;
			Collision = null;
			CollisionMaxY = 0.0f;
			m_iLoadedMapID = 0;
			m_bLoadingMap = false;
		}

		/// <summary>マップの読み込み中か</summary>
		public bool IsLoadingMap()
		{
			return m_bLoadingMap;
		}

		/// <summary>読み込んだマップのID(なければ 0)</summary>
		public int LoadedMapID()
		{
			// Only reflects a successful load or bind; hiding the map with SetBattleScene(false)
			// keeps it.
			return m_iLoadedMapID;
		}
	}
}
