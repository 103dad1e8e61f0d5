/*
 * Unity component that serves as the client's single connection hub. It holds the two network
 * listeners and the battle log as statics, pumps both listeners from FixedUpdate, and exposes
 * cached player, gacha, season and troop results through properties. Each public Connect method
 * starts a coroutine that connects to the listener's player data server address and runs a list of
 * request delegates, passing an error category and handlers that route failures into the error
 * display methods. Error state is kept as bit flags that are ORed together until ErrorClear resets
 * them. Awake must run before Start: Awake claims the static instance, and Start builds the
 * listeners, clears the error flags and creates the handler list, so Listener and the handler list
 * are null until Start has run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Ord.Client;
using Ord.Client.Menu;
using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.Enum;
using Ord.Common.PlayerData;
using PlayerData = Ord.Common.PlayerData;
using Ord.Client.Network;
using Garnorex.Photon.Packet;
using Ord.Common.Define;
using Ord.Client.Sound;

namespace Ord.Client.Menu
{
	public partial class CCLConnect : CWrapBehaviour
	{
		const int QUESTBT_NO	=	29;

		/// <summary>
		/// Set by the first Awake; while it is true, every later Awake destroys its own component,
		/// so only one instance stays registered.
		/// </summary>
		public static bool m_bSemaphore = false;    // 多重起動防止

	/// <summary>
	/// Assigned only by the Awake that wins the semaphore, so Instance is null until that Awake
	/// runs.
	/// </summary>
	private static CCLConnect s_instance		= null;
	private static ICLListener s_cListener		= null;
	/// <summary>
	/// Built in Start from the first listener, and pumped alongside it every FixedUpdate.
	/// </summary>
	private static ICLListener s_cListener2		= null;
	private static CBattleLog s_cBattleLog		= null;

	private static bool s_bCanJoinField			= false;
	private static bool s_bInJoinField			= false;
	private static bool s_bOutJoinField			= false;
	private static bool s_bFastForwarding		= false;
	private static bool s_bInputSafety			= false;
	private static bool s_bRecvNetworkError		= false;

	private string m_sAccount					= "test01";

	/// <summary>
	/// Candidate control-center endpoints in host:port form; ControlCenter_IPAddr_PortNo picks one
	/// of them from the debug access point setting.
	/// </summary>
	private string m_sControlCenter_IPAddr_PortNo_RELEASE
												= "203.0.113.10:30100";
	private string m_sControlCenter_IPAddr_PortNo_STAGING 
												= "203.0.113.11:30100";
	private string m_sControlCenter_IPAddr_PortNo_VPS
												= "203.0.113.12:30100";
	private string m_sControlCenter_IPAddr_PortNo_LAN
												= "10.3.0.158:4530";
	private string m_sControlCenter_IPAddr_PortNo_Local
												= "127.0.0.1:4530";

	private string m_sControlCenter_ServiceName	= "Ord.ControlCenter";
	/// <summary>
	/// Service name passed with every player data server connection started in this class.
	/// </summary>
	private string m_sPlayerDataServer_ServiceName	= "Ord.PlayerDataServer";

	private bool m_bInGame						= false;
	/// <summary>
	/// Set by ExitQuest; ConnectEntryBattle reads it to choose between a first entry and a restart.
	/// </summary>
	private bool m_bWaitRestart					= false;
	private bool m_bLeaving						= false;
	private bool m_bIsForceEnd					= false;
	private bool m_bInReplay					= false;
	/// <summary>
	/// Captured from the listener right after a replay file loads successfully.
	/// </summary>
	private int m_iReplayMaxAT					= 0;

	public bool m_bMapLoadComp					= false;
	public bool m_bMapLoad						= false;
	public int m_iTutorialState					= 0;

	private CBattleDataManager m_cBattleDataMan = null;
	private CScoreData m_cScoreData				= null;
	private CAchievementData m_cAchievementData	= null;
	private int[] m_FaceIconData				= null;
	private int[] m_NickNameData				= null; 
	private int[] m_EmotionData					= null;
	private CRivalDetail m_RivalData			= null;
	private ResDsNormalGachaInfo m_NormalGachaInfo
												= null;
	private ResDsNormalGacha m_ResultOfNormalGacha
												= null;
	private ResDsTakeMaterial m_ResultOfTakeMaterial
												= null;
	private ResDsClSeasonInfo m_ResultOfSeasonInfo
												= null;
	private COneTroopData<COneUnitData>[] m_TroopData
												= null;

	// -- 通信エラー報告用変数 -- //
	private eERROR_CATEGORY	m_eCategory;
	/// <summary>
	/// Error flags are ORed in by ErrorReport and ErrorDisplay and reset by ErrorClear, so several
	/// failures can accumulate before being shown.
	/// </summary>
	private eERROR_ISSUE_B	m_eIssue			= eERROR_ISSUE_B.NONE;
	private eERROR_PROCESS_B m_eProcess			= eERROR_PROCESS_B.NONE;

	/// <summary>
	/// Null until WaitCoroutineReset runs in Start; the push, pop and check helpers all dereference
	/// it.
	/// </summary>
	private List<uint> m_lsActiveHandlers		= null;
	private uint m_uiHandlerID					= 0;
	public bool m_bDoGroupMatching				= false;
	public bool m_bLeaveGroup					= false;
	bool m_bDoAchievementProcess				= false;
	public bool m_bConnectError					= false;
	public eERROR_ISSUE_B m_eErrorIssue			= eERROR_ISSUE_B.NONE;


	/// <summary>
	/// プロパティCCLConnectの実装 シングルトンインスタンス相当
	/// </summary>
	public static CCLConnect Instance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// プロパティIOnlineの実装 ネットワーク通信の可否
	/// </summary>
	public bool IsOnline
	{ 
		get;
		private set;
	} 

	public static ICLListener Listener
	{ 
		get { return s_cListener; }
	} 
	public static ICLListener Listener2
	{ 
		get { return s_cListener2; }
	} 

	public bool IsOnline2
	{ 
		get;
		private set;
	} 

	public static CBattleLog BattleLog
	{
		get { return s_cBattleLog; }
	}

	// ゲーム中か(オフライン通信)
	public bool IsInJoinField()
	{
		return s_bInJoinField;
	}

	// ゲーム外か(オフライン通信)
	public bool IsOutGameField()
	{
		return s_bOutJoinField;
	}

	// ユーザ操作を受け入れていいか
	public bool IsInputSafety()
	{
		return s_bInputSafety;
	}

	public bool IsNetworkError()
	{
		// The debug switch forces a true result without touching the stored flag, so clearing it
		// in Reset does not hide a faked error.
		if (CDebugParam.Instance.FakeNetError == true)	return true;
		return s_bRecvNetworkError;
	}
	public void SetNetworkError()
	{
		// One-way setter; in this class only Reset puts the flag back to false.
		s_bRecvNetworkError = true;
	}
	
	
	// 接続先
	public string ControlCenter_IPAddr_PortNo
	{ 
		get
		{
			// Precedence is startup override first, then a free-form debug address, then the
			// enumerated access point.
			if (CStartUp.sControlCenterAddress != null)
			{
				return CStartUp.sControlCenterAddress;
			}
			else
			if (CDebugParam.Instance.FreeAccessPoint.Length > 0)
			{
				return CDebugParam.Instance.FreeAccessPoint;
			}
			else
			switch (CDebugParam.Instance.AccessPoint)
			{
			// Any access point value without its own case falls through to the local endpoint.
			default:
			case eACCESSPOINT.LOCAL:
				return m_sControlCenter_IPAddr_PortNo_Local;
			case eACCESSPOINT.LAN:
				return m_sControlCenter_IPAddr_PortNo_LAN;

			case eACCESSPOINT.VPS:
				return m_sControlCenter_IPAddr_PortNo_VPS;
				
			case eACCESSPOINT.STAGING:
				return m_sControlCenter_IPAddr_PortNo_STAGING;
				
			case eACCESSPOINT.RELEASE:
				// ＰＣから本番へのアクセスは禁止する
				if (CInputMan.Instance.PlatformIsPC() == true)
				{
					ConsoleInput.AddText("ＰＣから本番環境へのアクセスは禁止です！VPSに接続します。");
					return m_sControlCenter_IPAddr_PortNo_VPS;
				}
				return m_sControlCenter_IPAddr_PortNo_RELEASE;
			}
		}
	} 

	// バトル履歴
	public CBattleDataManager BattleDataMan
	{ 
		get { return m_cBattleDataMan; }
	} 

	// 戦績データ
	public CScoreData ScoreData
	{
		get { return m_cScoreData; }
	}

	// 実績データ
	public CAchievementData AchivementData
	{
		get { return m_cAchievementData; }
	}

	/// <summary>
	/// 通信関連：getter/顔アイコン
	/// </summary>
	public int[] FaceIconData
	{
		get { return m_FaceIconData; }
	}

	/// <summary>
	/// 通信関連：getter/プレイヤー名
	/// </summary>
	public int[] NickNameData
	{
		get { return m_NickNameData; }
	}
	/// <summary>
	/// 通信関連：getter/エモーション
	/// </summary>
	public int[] EmotionData
	{
		get { return m_EmotionData; }
	}

	/// <summary>
	/// 通信関連：getter/対戦相手
	/// </summary>
	public CRivalDetail RivalData
	{
		get { return m_RivalData; }
	}

	/// <summary>
	/// 通常ガチャ情報
	/// </summary>
	public ResDsNormalGachaInfo NormalGachaInfo
	{
		get { return m_NormalGachaInfo; }
	}

	/// <summary>
	/// 通常ガチャ引いた結果
	/// </summary>
	public ResDsNormalGacha ResultOfNormalGacha
	{
		get { return m_ResultOfNormalGacha; }
	}

	/// <summary>
	/// 素材変換の情報
	/// </summary>
	public ResDsTakeMaterial ResultOfTakeMaterial
	{
		get { return m_ResultOfTakeMaterial; }
		set { m_ResultOfTakeMaterial = value; }
	}

	/// <summary>
	/// 期間	
	/// </summary>
	public ResDsClSeasonInfo ResultOfSeasonInfo
	{
		get { return m_ResultOfSeasonInfo; }
	}

	/// <summary>
	/// 確定した編成の攻略情報
	/// </summary>

	public COneTroopData<COneUnitData>[] TroopData
	{
		get { return m_TroopData; }
	}
	
	// ログイン状態
	public string LoginPlayerID { get { return s_cListener.LoginPlayerID; } }

	/// <summary>
	///通信エラー原因場所
	/// </summary>
	public eERROR_CATEGORY ErrorCategory
	{
		get { return m_eCategory; }
		set { m_eCategory = value; }
	}

	/// <summary>
	///通信エラー原因
	/// </summary>
	public eERROR_ISSUE_B ErrorIssue
	{
		get { return m_eIssue; }
		set { m_eIssue = value; }
	}
	/// <summary>
	///通信エラーがどこで発生したか
	/// </summary>
	public eERROR_PROCESS_B ErrorProcess
	{
		get { return m_eProcess; }
		set { m_eProcess = value; }
	}
	/// <summary>
	///リザルトか報酬を受け取れなかった時のエラー報告用
	///報告したいエラータイプにのみOrが必要
	/// </summary>
	public void ErrorReport(eERROR_CATEGORY eCategory, eERROR_ISSUE_B eIssue, eERROR_PROCESS_B eProcess = eERROR_PROCESS_B.ONLY_DEFAULT)
	{
		// OR rather than assignment, so a second report adds bits to the first instead of
		// replacing it.
		m_eCategory |= eCategory;
		m_eIssue |= eIssue;
		m_eProcess |= eProcess;
	}
	public void ErrorDisplay(eERROR_CATEGORY eCategory, eERROR_ISSUE_B eIssue, eERROR_PROCESS_B eProcess = eERROR_PROCESS_B.ONLY_DEFAULT)
	{
		m_eCategory |= eCategory;
		m_eIssue |= eIssue;
		m_eProcess |= eProcess;

		// Switches the menu to the error section but leaves the flags set, so that section can
		// read them; unlike ErrorDisplay_NoSection it does not clear them.
		CMenuMan.Instance.ChangeSect("CSect_ErrorDisplay");

	}
	public void ErrorDisplay_NoSection(eERROR_CATEGORY eCategory, eERROR_ISSUE_B eIssue)
	{
		// Records the flags, shows the error in place without changing section, then clears them,
		// so nothing carries over to the next report.
		ErrorReport(eCategory, eIssue, eERROR_PROCESS_B.ONLY_DEFAULT);

		CErrorDisplay.Display();
		ErrorClear();
	}
	/// <summary>
	/// 指定したテキストでエラー画面を起動する異常用です。
	/// </summary>
	public void ErrorDisplay_DirectText(string sErrorHeader, string sErrorID, string sErrorComment, bool bFix)
	{
		CErrorDisplay.DisplayDirect(sErrorHeader, sErrorID, sErrorComment, bFix);

	}
	public void ErrorDisplay_HomeTown(eERROR_CATEGORY eCategory, eERROR_ISSUE_B eIssue)
	{
		ErrorDisplay(eCategory, eIssue, eERROR_PROCESS_B.RETURN_HOME_TOWN);
	}
	public void ErrorDisplay_default_or_nosection(eERROR_CATEGORY eCategory, eERROR_ISSUE_B eIssue)
	{
		// Session and app-version errors go through the full error section; every other issue is
		// shown in place and cleared immediately.
		if ((eIssue & eERROR_ISSUE_B.SESSION_ERROR) != eERROR_ISSUE_B.NONE
		|| (eIssue & eERROR_ISSUE_B.APP_VERSION_ERROR) != eERROR_ISSUE_B.NONE)
		{
			ErrorDisplay(eCategory, eIssue, eERROR_PROCESS_B.ONLY_DEFAULT);
		}
		else
		{
			ErrorDisplay_NoSection(eCategory, eIssue);
		}
	}
	public bool IsErrorDisplay()
	{
		return CErrorDisplay.IsDisplay();
	}
	/// <summary>
	/// エラーチェック用変数をクリア
	/// </summary>
	public void ErrorClear()
	{
		// Resets the process flag to ONLY_DEFAULT rather than the NONE it starts with, so after
		// the first clear the process always carries the default bit.
		m_eCategory = eERROR_CATEGORY.ENPTY;
		m_eIssue = eERROR_ISSUE_B.NONE;
		m_eProcess = eERROR_PROCESS_B.ONLY_DEFAULT;
	}

	/// <summary>
	/// 待ち合わせ制御用リストを初期化
	/// </summary>
	void WaitCoroutineReset()
	{
		// Restarts handler numbering, so ids handed out before the reset can no longer be found in
		// the new list.
		m_uiHandlerID = 0;
		m_lsActiveHandlers = new List<uint>();
	}

	/// <summary>
	/// 待ち合わせ制御用リストに項目を追加する
	/// </summary>
	uint WaitCoroutinePush()
	{
		// Pre-increment means the first id after a reset is 1; two pushes yield 1 and then 2.
		uint id = ++m_uiHandlerID;
		m_lsActiveHandlers.Add(id);

		return id;
	}

	/// <summary>
	/// 待ち合わせ制御用リストから項目を削除する
	/// </summary>
	void WaitCoroutinePop(uint uiHandler)
	{
		// Popping an id that is not in the list leaves the list unchanged.
		if (m_lsActiveHandlers.Contains(uiHandler))
			m_lsActiveHandlers.Remove(uiHandler);
	}

	uint StartFixedCoroutine(IEnumerator cRoutine)
	{
		// Returns the id the next push would hand out, m_uiHandlerID + 1, without adding it to the
		// list or advancing the counter.
		uint id = m_uiHandlerID + 1;
		this.StartCoroutine(cRoutine);

		return id;
	}

	/// <summary>
	/// リストに特定項目があるかチェックする。なければコルーチンを終了する
	/// </summary>
	bool IsWaitCoroutine(uint uiHandler)
	{
		// Coroutines poll this with their id; once the id has been popped or the list has been
		// reset, the check returns false.
		return m_lsActiveHandlers.Contains(uiHandler);
	}

	/// <summary>
	/// This function is called just before awake.
	/// </summary>
	public override void Awake()
	{
		// A duplicate component removes itself before base.Awake runs, so only the first instance
		// initialises and registers.
		if ( m_bSemaphore == true )
		{
			Destroy( this );
			return;
		}
		m_bSemaphore = true;

		base.Awake();

		s_instance = this;
	}

	/// <summary>
	/// This function is called just after awake.
	/// </summary>
	public override void Start()
	{
		base.Start();

		// Order matters: the first listener must exist and be initialised before the second is
		// constructed from it.
		s_cListener = new CPhotonCL();
		s_cListener.Init( true );  // シミュレーションテストのための対応
		s_cListener2 = new CPhotonCL( s_cListener as CPhotonCL );
		s_cBattleLog = new CBattleLog();

		// ライブラリ内の出力ログを抑制する
		Ord.Component.Log.InfoLogger = null;

		// Packet logging depends on debug parameters, so it is set up only when they exist;
		// PacketLogInit is public so it can be re-run later.
		if ( CDebugParam.Instance != null )
		{
			PacketLogInit();
		}

		// Clearing the error flags and creating the handler list here is what makes the error and
		// wait helpers usable from this point on.
		ErrorClear();
		WaitCoroutineReset();

		m_cScoreData			= new CScoreData();
		m_cAchievementData		= new CAchievementData();
	}

	public void PacketLogInit()
	{
		// パケットログ
		PacketLog.Enable( CDebugParam.Instance.WritePacketLog, false );
	}

	/// <summary>
	/// This function is called every frame.
	/// </summary>
	public override void Update()
	{
		base.Update();

		// The overlay is built only when debug parameters exist and both debug-text switches are
		// on; otherwise Update does nothing beyond the base call.
		if ( CDebugParam.Instance == null || CDebugParam.Instance.DispDebugText == false || CDebugParam.Instance.DispConnectStats == false ) return;

		CDebugText.AddText( string.Format( "Connected  {0}", Listener.Connected ) );
		CDebugText.AddText( string.Format( "IsOnline   {0}", IsOnline ) );

		string sAccessPoint;
		if ( CDebugParam.Instance.FreeAccessPoint.Length > 0 )
		{
			sAccessPoint = string.Format( "自由指定値[{0}]", CDebugParam.Instance.FreeAccessPoint );
		}
		else
		{
			// Indexes the label table by the enum's integer value, so the table order must match
			// the eACCESSPOINT values.
			sAccessPoint = CDef.PS_ACCESSPOINT[ (int)CDebugParam.Instance.AccessPoint ];
		}
		CDebugText.AddText( string.Format( "GS接続先 {0}({1})", sAccessPoint, Listener.GameServerAddress ) );
		CDebugText.AddText( string.Format( "CC接続先 {0}({1})", sAccessPoint, Listener.PlayerDataServerAddress ) );

		CDebugText.AddText( string.Format( "ユーザ名 {0}", Listener.GetDebugID() ) );
		CDebugText.AddText( string.Format( "ユーザID {0}", Listener.LoginUserID ) );
		CDebugText.AddText( string.Format( "ユーザ進行度 {0}", (eFIRST_LANCH_FLAG)CCLConnect.Instance.m_iTutorialState ) );

		// Guards the dictionary lookup, because the logged-in user is missing from the member map
		// outside a battle.
		if ( Listener.BattleMember.ContainsKey( Listener.LoginUserID ) )
		{
            string sMem = string.Empty;
            foreach (int collectNo in Listener.BattleMember[Listener.LoginUserID].aryCollectNo)
            {
                sMem += collectNo + " ";
            }
			CDebugText.AddText( string.Format( "Member     {0}", sMem ) );
		}
		CDebugText.AddText( string.Format( "PartyID    {0}", Listener.JoinPartyID ) );
		CDebugText.AddText( string.Format( "TeamID     {0}", Listener.JoinTeamID ) );
		CDebugText.AddText( string.Format( "Seed       {0}", CMath.GetRandomSeed() ) );
		CDebugText.AddText( string.Format( "FieldState {0} {1}", Listener.FieldState, COfflineField.IsPaused() ? "(pause)" : string.Empty ) );
		CDebugText.AddText( string.Format( "InGame     {0}", IsGameReady() ) );
		CDebugText.AddText( string.Format( "WaitReGame {0}", IsWaitRestart() ) );

		CDebugText.AddText( string.Format( "NewestFC   {0}", Listener.NewestFC ) );
		CDebugText.AddText( string.Format( "HaveFC     {0}", Listener.HaveFC ) );
		CDebugText.AddText( string.Format( "CL_FC      {0}", CFixTime.CLFC ) );
		CDebugText.AddText( string.Format( "CL_AT      {0}", CFixTime.AbsTime ) );
		CDebugText.AddText( string.Format( "MaxAT      {0}", Listener.MaxAT ) );
		if ( Listener.GameResult != null )
		{
			CDebugText.AddText( string.Format( "提出ユーザ {0}", Listener.GameResult.SubmitUser ) );
			CDebugText.AddText( string.Format( "勝利チーム {0}", Listener.GameResult.VictoryTeam ) );
		}
	}

	/// <summary>
	/// This function is called every fixed framerate frame.
	/// </summary>
	public override void FixedUpdate()
	{
		base.FixedUpdate();

		// With no debug parameters, or with the listener pump disabled, neither the score tick nor
		// the listener updates run.
		if ( CDebugParam.Instance == null ||
			CDebugParam.Instance.NoFixedUpdateListener == true ) return;

		// 以下、FixedUpdateの中でネットワーク通信を行う

		// 定期的に戦績を加算
		if ((m_iFixedUpdate % 30) == 0)
		{
			ScoreData.AddScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)COUNT_ACTLAUNCH.LIVING, 1);
		}

		// The primary listener is pumped before the secondary one on each fixed step.
		Listener.Update();
		Listener2.Update();
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Reset()
	{
		// Clears per-battle state before an entry: receive buffer, log, wait handlers, fixed time,
		// a fresh battle data manager, and the game, replay, force-end and network-error flags.
		Listener.ResetRecvBuff();
		BattleLog.Clear();
		WaitCoroutineReset();
		CFixTime.Reset();
		m_cBattleDataMan = new CBattleDataManager();
		m_bInGame = false;
		m_bInReplay = false;
		m_bIsForceEnd = false;
		s_bRecvNetworkError = false;
	}

	public bool IsGameReady()
	{
		return m_bInGame;
	}

	public bool IsWaitRestart()
	{
		return m_bWaitRestart;
	}

	public bool IsReplaying()
	{
		return m_bInReplay;
	}

	public bool CanRapid()
	{
		// With NoRapid on, the result is false; otherwise a normal game returns true, and a replay
		// returns true only when RapidReplay is set.
		if ( CDebugParam.Instance.NoRapid == true ) return false;
		if ( IsReplaying() == false ) return true;
		if ( CDebugParam.Instance.RapidReplay == true ) return true;
		return false;
	}

	public float FastForwardingProgress()
	{
		// With HaveFC 100, a CLFC of 50 gives 0.5 and a CLFC of 98 gives 1.0; this check runs
		// before the zero guard, so HaveFC 0 with CLFC 0 also gives 1.0.
		if ( Listener.HaveFC - 2 <= CFixTime.CLFC ) return 1.0f;
		if ( Listener.HaveFC <= 0 ) return 0.0f;
		return (float)CFixTime.CLFC / (float)Listener.HaveFC;
	}

	/// <summary>
	/// 作成途中のため使用不可
	/// </summary>
	[System.Obsolete]
	public void ConnectSetUp()
	{
	}

	/// <summary>
	/// 自分のバトルデータとイベントバトル開催一覧を取得する
	/// </summary>
	public void ConnectOwnBattleData()
	{
		// Fetches own battle data and the event battle list over one connection, and both failure
		// handlers send the player back to the home town.
		StartCoroutine(CoConnectAndRequest(
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, null,
			eERROR_CATEGORY.ERROR_WORLD_BATTLE, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown),
			new RequestAction(Listener.RequestOwnBattleData),
			new RequestAction(Listener.RequestEventBattleOpenList)
		));
	}

	/// <summary>
	/// TOPの表示開始時に必ず呼ばれる
	///
	/// もろもろの情報更新処理
	/// </summary>
	public void ConnectStoreBoxUpdate(bool isQuestUpdate = false, bool cap = false, bool isSpecialGacha = false, int exchangeLevel = 0, int exchangeUnitSerial = 0, int exchangePotential = 0)
	{
		// These stay null unless their flags are set, and they are passed to the request list as
		// null.
		RequestAction request_equip = null;
		RequestAction request_quest = null;

		if(cap)
		{
			//ショップの更新
			request_equip = new RequestAction(
				Listener.RequestShopInfo
				);
		}

		if ( isQuestUpdate )
		{
			request_quest = new RequestAction(
				Listener.RequestQuest
			);
		}
		
		// Always refreshes store box, items and player data; the lambda captures the gacha and
		// exchange arguments so they are applied when the request actually runs.
		StartCoroutine(CoMultiConnectAndRequest(
			CoConnectAndRequest0(
			Listener, null,
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, null,
			eERROR_CATEGORY.ERROR_PRIZE, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection),
			new RequestAction(() => { return Listener.RequestUpdateStorebox(isSpecialGacha,exchangeLevel,exchangeUnitSerial,exchangePotential); }),
			new RequestAction(Listener.RequestItem),
			new RequestAction(Listener.RequestPlayerData),
			request_equip,
			request_quest
			)
		));
	
	}
	//ガチャチケットと交換
	public void ConnectExchangeGachaTicket()
	{
		// Single-request exchange; failures use the in-place-or-section routing of
		// ErrorDisplay_default_or_nosection.
		StartCoroutine(CoMultiConnectAndRequest(
			CoConnectAndRequest0(
			Listener, null,
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, null,
			eERROR_CATEGORY.ERROR_PRIZE, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection),
			new RequestAction(Listener.RequestExchangeGachaTicket)
			)
		));

	}
	/// <summary>
	/// ショップで課金商品購入時
	///      IAPコンテキストメニューでクレジットカード購入後に通信が切れた場合
	/// </summary>
	public void ConnectPurchaseInfoUpdate(System.Action callback)
	{
		// The caller's callback is passed on to the connection coroutine, and failures return to
		// the home town.
		StartCoroutine(CoMultiConnectAndRequest(
			CoConnectAndRequest0(
			Listener, null,
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, callback,
			eERROR_CATEGORY.ERROR_PRIZE, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown),
			new RequestAction(Listener.RequestShopInfo)
			)
		));
	}

	/// <summary>
	/// バトル(シミュレーション含む)開始時からフィールド参加までに必ず呼ばれる
	/// </summary>
	public void ConnectEntryBattle()
	{
		// Reset runs first so replay loading and entry start from cleared per-battle state.
		Reset();
		
		// リプレイデータを読む
		if ( CDebugParam.Instance.ReplayFile != string.Empty )
		{
			ConsoleInput.AddText( string.Format( "Loading replay data. file:{0}", CDebugParam.Instance.ReplayFile ) );

			// ファイルからリプレイデータを読み込む
			if ( Listener.LoadReplayData( CDebugParam.Instance.ReplayFile ) == false )
			{
				ConsoleInput.AddText( "Loading replay data, Failed." );
			}
			else
			{
				// リプレイモード開始
				m_bInReplay = true;
				m_iReplayMaxAT = Listener.MaxAT;
				ConsoleInput.AddText( string.Format( "Loaded replay data. Replay Start. maxAT={0}", m_iReplayMaxAT ) );
			}
		}

		// 初回か連戦かで分岐
		if (!m_bWaitRestart)
		{
			// ゲームスタート連絡
			StartCoroutine( CoEntryProcess() );
		}
		else
		{
			// ゲーム到達連絡
			StartCoroutine( CoGameFieldProcess() );
		}
	}

	// ゲーム終了時に必ず呼ぶ
	// 連戦かリーブ前にのみ呼ぶ
	// リザルト描画開始で呼ぶ
	public void ExitGameRoom()
	{
		// Ends the field before leaving and does not touch the restart flag.
		EndGameField();

		StartCoroutine( CoLeaveProcess() );
	}

	// 連戦無しかリーブ前にのみ呼ぶ
	// 連戦フラグを立てる
	public void ExitQuest()
	{
		// The restart flag is set before leaving, so the next ConnectEntryBattle takes the restart
		// branch.
		m_bWaitRestart = true;

		EndGameField();

		StartCoroutine( CoLeaveProcess() );
	}

	public void ConnectStart( string garnorex_id, int region = 1, string fb_id = "", string invite_id = "", string invite_fbid = "" )
	{
		// The invite id and the invite Facebook id are passed through as given.
		StartCoroutine( CoConnectStartProcess( garnorex_id, region, fb_id, invite_id, invite_fbid ) );
	}

	public void ConnectTutorialProgressUpdate( int no )
	{
		// Passes a null listener, while the _Listener2 variant passes the secondary listener to
		// the same coroutine.
		StartCoroutine( CoConnectTutorialProgressUpdate( no, null ));
	}

	public void ConnectTutorialProgressUpdate_Listener2( int no )
	{
		StartCoroutine( CoConnectTutorialProgressUpdate( no, Listener2 ));
	}
	
	public void ConnectCompFirstDownload()
	{
		CProfileDetail cProfile= new CProfileDetail();

		// Tutorial completion is read from the listener's cached player data, so it reflects the
		// last data fetched.
		cProfile.SetPacket( Listener.PlayerData );

		//まだチュートリアルをクリアしていなかったら
		if( cProfile.TutorialComplete == false )
		{
			StartCoroutine( CoConnectCompFirstDownload());
		}
	}

	/// <summary>
	/// トークンショップの商品を交換したときの処理
	/// </summary>
	public void ConnectTokenShop(int TokenShopID)
	{
		// Sends the exchange and then refetches player data over one connection so that balances
		// shown afterwards match the server.
		StartCoroutine(CoMultiConnectAndRequest(
			CoConnectAndRequest0(
			Listener, null,
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, null,
			eERROR_CATEGORY.ERROR_EVENT_MODE, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection),
			new RequestAction(() => { return Listener.RequestTokenShop(TokenShopID); }),
			new RequestAction(() => { return Listener.RequestPlayerData(); })
			)
		));
	}

	/// <summary>
	/// 部隊編成が終わった時の処理
	/// 部隊編成選択へ行くところ
	/// </summary>
	public void ConnectTroopsOrganized()
	{
		StartCoroutine(CoConnectAndRequest(
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName,() =>
			{
				// The success callback only logs the troops that were read back: the selected
				// number, each changed troop number, and its unit ids.
				string s = "SelectedTroop=";
				s += Listener.TroopsData.TroopsNo + "\n";
	
				for (int i = 0; i < Listener.TroopsData.aryTroopsUnitID.Length; i++)
				{
					// Per-troop numbers are optional, so they are added to the log only when that
					// array exists.
					if(Listener.TroopsData.aryTroopsNo != null)
					{
						byte TroopsNum = Listener.TroopsData.aryTroopsNo[i];
						s += "No." + TroopsNum + " update!";
					}
					for (int j = 0; j < Listener.TroopsData.aryTroopsUnitID[i].Length; j++)
					{
						s += " " + Listener.TroopsData.aryTroopsUnitID[i][j] + ",";
					}
				}

				ConsoleInput.AddText("Read Troops:" + s);

			},
			eERROR_CATEGORY.ERROR_DECK_BUILD, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown),
			new RequestAction(Listener.RequestTroopsOrganized),
			new RequestAction(Listener.RequestTroops)
		));
	}

	/// <summary>
	/// 部隊編成終了したときの処理
	/// </summary>
	public void ConnectTroopsOrganizedEnd(PlayerDataTroops troopsData, int[] arySerialNo = null, byte[] aryStatus = null)
	{
		ConsoleInput.AddText("TroopsSend...");
		// Logs the currently selected troop number from the listener before the update is sent.
		string s = "SelectedTroop=" + Listener.TroopsData.TroopsNo + "\n";
		ConsoleInput.AddText("Write Troops:" + s);
		RequestAction cRequestStatus = null;

		// The unit status request is added only when serial numbers are given; aryStatus is passed
		// along as is.
		if (arySerialNo != null)
			cRequestStatus = new RequestAction(() => { return Listener.RequestSetUnitStatus(arySerialNo, aryStatus); });

		StartCoroutine(CoConnectAndRequest(
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, null,
			eERROR_CATEGORY.ERROR_DECK_BUILD, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection),
			new RequestAction(() => { return Listener.RequestTroopsUpdate(troopsData); }),
			cRequestStatus
		));
	}

	/// <summary>
	/// キズ状態変更のみ
	/// </summary>
	public void ConnectTroopsOrganizedEnd(int[] arySerialNo, byte[] aryStatus)
	{
		// Sends only the unit status change, without any troop update.
		StartCoroutine(CoConnectAndRequest(
			Listener.PlayerDataServerAddress,
			m_sPlayerDataServer_ServiceName, null,
			eERROR_CATEGORY.ERROR_DECK_BUILD, new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection), new System.Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_default_or_nosection),
			new RequestAction(() => { return Listener.RequestSetUnitStatus(arySerialNo, aryStatus); })
		));
	}

	/// <summary>
	/// 現在使用している編成変更
	/// </summary>
	public void ConnectSetTroopNo(int id)
	{
		// -- 予約・現在装備している編成番号を変更 --
		Listener.RequestSelectTroop( id );
	}
}
}
