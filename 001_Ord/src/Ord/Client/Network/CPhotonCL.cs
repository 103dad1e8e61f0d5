/*
 * Serves as the client's single network front end: it chooses between a live Photon peer and an
 * in-process proxy to an offline server, builds typed request packets, and reads back results kept
 * in a shared CCLMemory. Init or the copy constructor pairs a new CCLListener with the chosen
 * peer; both that listener and the peer work over the same memory object. Each Request method
 * other than connect and disconnect ends in SendRequestPacket, which sends the packet, marks that
 * packet code as waiting and returns the code so callers can poll it. The expected order is Init,
 * optional SetVersion, RequestConnect, then regular Update calls while requests are issued and
 * polled. The read-only properties expose the memory's fields directly. A debug section dumps the
 * field-count and absolute-time buffers and saves or restores replays through that same memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Garnorex.Photon.Packet;
using Ord.Client.Common;
using Ord.Client.Menu;
using Ord.Client.Network;
using Ord.Client.Network.Db;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using UnityEngine;

namespace Ord.Client.Network
{
	/// <summary>
	/// Client-side facade that implements ICLListener and owns the peer, the shared memory and the
	/// offline server used by every request and query below.
	/// </summary>
	public class CPhotonCL : ICLListener
	{
		#region Public

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CPhotonCL()
		{
		}
		
		/// <summary>
		/// Builds a second client that reuses the source's memory and offline server by reference,
		/// so both objects read and write the same state. It still gets its own listener and peer.
		/// The source must already be initialized: if it is offline with no offline server, the
		/// RequestHandler access throws a NullReferenceException.
		/// </summary>
		public CPhotonCL(CPhotonCL cl)
		{
			// Copies only the mode flag and two references; the peer is not shared and is rebuilt
			// below.
			m_bIsOnLine = cl.m_bIsOnLine;
			m_cMemory = cl.m_cMemory;
			m_cOfflineSV = cl.m_cOfflineSV;

			// The listener is built around the shared memory, so whatever this new peer feeds it
			// lands in the same place the source reads from.
			CCLListener cCLListener = new CCLListener(m_cMemory);

			if (m_bIsOnLine)
			{
				// Online mode talks to the real server through a Photon peer.
				m_peer = new CCLPeer_Photon(cCLListener);
			}
			else
			{

				// Offline mode routes packets to the offline server's request handler in the same
				// process instead of the network.
				m_peer = new CCLPeer_Proxy(cCLListener, m_cOfflineSV.RequestHandler);
				
			}
			
			// Closes the two-way link: the peer was built with the listener, and the listener now
			// gets the peer. Without this step the listener has no peer to work with.
			cCLListener.SetPeer(m_peer);
		}
		/// <summary>
		/// オンラインかオフラインか
		/// </summary>
		public bool IsOnLine
		{
			// Reflects the mode chosen by Init, SetOnline or the copy constructor; it defaults to
			// false.
			get { return m_bIsOnLine; }
		}

		/// <summary>
		/// 回線接続状態
		/// </summary>
		public bool Connected
		{
			// Before Init there is no peer, so this reads false rather than throwing.
			get
			{
				if (m_peer != null)
				{
					return m_peer.Connected;
				}
				return false;
			}
		}

		/// <summary>
		/// 接続中でないか
		/// </summary>
		public bool Disconnected
		{
			// This also reads false when there is no peer, so Connected and Disconnected can both
			// be false before Init; do not treat "not connected" as the same as "disconnected".
			get
			{
				if (m_peer != null)
				{
					return m_peer.Disconnected;
				}
				return false;
			}
		}

		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="isOnline">オンライン接続するか</param>
		public void Init(bool isOnline)
		{
			// Init starts from scratch: it replaces the memory, so any state held by an earlier
			// memory is no longer visible through this object.
			m_bIsOnLine = isOnline;

			m_cMemory = new CCLMemory();

			// The offline server is created even in online mode, so a later SetOnline(false) can
			// reuse it.
			m_cOfflineSV = new COfflineSV();
			
			// Same listener, peer and link order as in the copy constructor; the listener must get
			// the peer after both exist.
			CCLListener cCLListener = new CCLListener(m_cMemory);

			if (m_bIsOnLine)
			{
				m_peer = new CCLPeer_Photon(cCLListener);
			}
			else
			{
				m_peer = new CCLPeer_Proxy(cCLListener, m_cOfflineSV.RequestHandler);
			}

			cCLListener.SetPeer(m_peer);

		}

		/// <summary>
		/// Switches between online and offline at run time while keeping the current memory, so
		/// login data and received results survive the switch. It requires Init first, because the
		/// offline branch reads m_cMemory.m_loginUserID. The previous peer is only replaced here;
		/// RequestDisconnect is not called on it.
		/// </summary>
		public void SetOnline( bool isOnline )
		{
			// Asking for the mode already in use is a no-op, so the current peer and its
			// connection stay as they are.
			if (isOnline == m_bIsOnLine)
			{
				return;
			}

			m_bIsOnLine = isOnline;

			CCLListener cCLListener = new CCLListener(m_cMemory);

			if (m_bIsOnLine)
			{
				m_peer = new CCLPeer_Photon(cCLListener);
			}
			else
			{
				// The offline server is created lazily, which covers a client built by a path that
				// left it null.
				if (m_cOfflineSV == null)
				{
					m_cOfflineSV = new COfflineSV();
				}
				
				m_peer = new CCLPeer_Proxy(cCLListener, m_cOfflineSV.RequestHandler);
				
				// Hands the current login user ID to the offline handler so offline requests run
				// as the same user the online session logged in as.
				m_cOfflineSV.RequestHandler.SetUserID(m_cMemory.m_loginUserID);
			}

			cCLListener.SetPeer(m_peer);
		}

		/// <summary>
		/// Stored only for GetVersion; RequestC2Login and RequestMatching send null as the version
		/// until this is called.
		/// </summary>
		public void SetVersion( string version )
		{
			m_applicationVersion = version;
		}

		/// <summary>
		/// アップデート
		/// </summary>
		public void Update()
		{
			// Forwards to the peer's Service call, which is the only point where this class drives
			// the peer's ongoing work; it does nothing before Init.
			if (m_peer != null)
			{
				m_peer.Service();
			}
		}

		/// <summary>
		/// 回線接続
		/// </summary>
		/// <param name="sIPAddr_PortNo">IPアドレス＋ポート番号</param>
		/// <param name="sServiceName">サービス名</param>
		public void RequestConnect(string sIPAddr_PortNo,
		                           string sServiceName)
		{
			// Requires Init first, because m_peer is dereferenced without a null check. The
			// address string holds host and port together, as the parameter name says.
			m_peer.Connect(sIPAddr_PortNo, sServiceName);

			// The request is logged after the call to the peer returns, so a throwing Connect
			// leaves no log line.
			PacketLog.Write(string.Format("{0}:Req(Connect) ipaddr+portno:{1},name:{2} ",
			                              PacketLog.DateTimeNow(),
			                              sIPAddr_PortNo,
			                              sServiceName));

		}

		/// <summary>
		/// 回線切断
		/// </summary>
		public void RequestDisconnect()
		{
			// Like RequestConnect, this needs a peer; the log line is written after the call to
			// the peer.
			m_peer.Disconnect();

			PacketLog.Write(string.Format("{0}:Req(Disconnect)",
			                              PacketLog.DateTimeNow()));
		}

		/// <summary>
		/// 受信エラー理由の問い合わせ
		/// </summary>
		/// <returns>受信エラー理由</returns>
		public eERROR_ISSUE_B GetErrorIssue(PacketCode eCode)
		{
			// Slots are indexed by the numeric value of the packet code. SendRequestPacket resets
			// the slot to NONE, so this reports only on the latest request with that code.
			return m_cMemory.ErrorIssue[(int)eCode];
		}

		/// <summary>
		/// 受信状態の問い合わせ
		/// </summary>
		/// <returns>受信状態</returns>
		public RequestState GetRequestResponse(PacketCode eCode)
		{
			// Returns the raw per-code state; IsWaitRequestResponse and IsReceivedRequestResponse
			// group these values for polling.
			return m_cMemory.RequestState[(int)eCode];
		}

		/// <summary>
		/// 受信状態の更新
		/// </summary>
		/// <param name="eState">受信状態</param>
		public void SetRequestResponse(PacketCode eCode, RequestState eState)
		{
			// Lets callers reset a code's state by hand, for example back to NoInput after
			// consuming a result, so a later poll does not see the old Success or Failed.
			m_cMemory.RequestState[(int)eCode] = eState;
		}

		/// <summary>
		/// リクエストレスポンスなしかどうか
		/// </summary>
		public bool IsNoRequestedResponse(PacketCode eCode)
		{
			// True only for a code whose state is NoInput.
			return (m_cMemory.RequestState[(int)eCode] == RequestState.NoInput);
		}

		/// <summary>
		/// リクエストレスポンスの受信待ちかどうか
		/// </summary>
		public bool IsWaitRequestResponse(PacketCode eCode)
		{
			// NoInput counts as waiting too, so polling a code that was never sent reports
			// "waiting" rather than "done".
			return ((m_cMemory.RequestState[(int)eCode] == RequestState.NoInput)
				|| (m_cMemory.RequestState[(int)eCode] == RequestState.Waiting));
		}

		/// <summary>
		/// 要求した結果を受信したかどうか
		/// </summary>
		public bool IsReceivedRequestResponse(PacketCode eCode)
		{
			// Success and Failed both count as received; check GetRequestResponse or GetErrorIssue
			// to tell them apart.
			return ((m_cMemory.RequestState[(int)eCode] == RequestState.Success)
				|| (m_cMemory.RequestState[(int)eCode] == RequestState.Failed));
		}

		/// <summary>
		/// 受信済みイベントの取得
		/// </summary>
		public EventState GetEventState(EventCode eCode)
		{
			// Event slots are indexed by the numeric value of the event code and are separate from
			// the request slots.
			return m_cMemory.EventState[(int)eCode];
		}

		/// <summary>
		/// 受信済みイベントの更新
		/// </summary>
		public void SetEventState(EventCode eCode, EventState eState)
		{
			// Callers can clear a raised event here so IsReceivedEvent stops reporting it.
			m_cMemory.EventState[(int)eCode] = eState;
		}

		/// <summary>
		/// イベントを受信したかどうか
		/// </summary>
		public bool IsReceivedEvent(EventCode eCode)
		{
			// Only the Raised state counts as received.
			return (m_cMemory.EventState[(int)eCode] == EventState.Raised);
		}

		/// <summary>
		/// 受信時の処理をセットする
		/// </summary>
		/// <param name="action"></param>
		public void SetEventAction(EventCode eCode, Action action)
		{
			// Stores one action per event code; setting it again replaces the previous action.
			m_cMemory.EventAction[(int)eCode] = action;
		}

		#endregion

		#region Private / Protected

		/// <summary>
		/// Mode flag read by the peer choice in Init, SetOnline and the copy constructor; false
		/// until one of them sets it.
		/// </summary>
		private bool m_bIsOnLine = false;							//オンライン有無
		/// <summary>
		/// The active peer, either Photon or the offline proxy; null before Init, which the
		/// Connected, Disconnected, Update and DebugInfo members guard against.
		/// </summary>
		private ICLPeer m_peer = null;								//photon通信用
		/// <summary>
		/// Shared state behind every request helper and every property below; it is replaced by
		/// Init and shared by the copy constructor.
		/// </summary>
		private CCLMemory m_cMemory = null;							//現在のゲーム状態
		/// <summary>
		/// Offline server whose request handler backs the proxy peer; kept across mode switches.
		/// </summary>
		private COfflineSV m_cOfflineSV = null;						//オフライン用モック

		/// <summary>
		/// Application version sent by login and matching; null until SetVersion is called.
		/// </summary>
		private string m_applicationVersion = null;

		/// <summary>
		/// サーバー通知リクエスト出力
		/// </summary>
		/// <param name="packet"></param>
		private PacketCode SendRequestPacket(PacketBase packet)
		{
			// The third argument passed to OpCustom is true for every request. The packet's own
			// code is used both as the operation code here and as the index of its state slots
			// below.
			m_peer.OpCustom(packet.Code, packet.GetPacket(), true);

			// Marks the code as Waiting so IsWaitRequestResponse stays true until the state
			// changes to Success or Failed.
			m_cMemory.RequestState[(int)packet.Code] = RequestState.Waiting;

			// Resets the retry counter and, on the next line, the error issue for this code, so
			// nothing from an earlier request with the same code carries into this one.
			m_cMemory.RequestRetryCount[(int)packet.Code] = 0;

			m_cMemory.ErrorIssue[(int)packet.Code] = eERROR_ISSUE_B.NONE;

			PacketLog.Write(string.Format("{0}:Req({1})",
			                              PacketLog.DateTimeNow(),
			                              (PacketCode)packet.Code));

			// The code is returned so the caller can poll this exact request with the state query
			// methods.
			return (PacketCode)packet.Code;
		}

		/// <summary>
		/// プレイヤーデータ通信リクエスト作成
		/// </summary>
		/// <returns></returns>
		private ReqPlayerData CreateReqPlayerData(PacketCode code, Dictionary<byte, object> data = null)
		{
			// Shared builder for the generic player-data request: the packet code picks the
			// operation, and the user ID and session key come from memory, so login must have
			// filled them first.
			ReqPlayerData req = new ReqPlayerData((byte)code);
			req.user_id = m_cMemory.m_loginUserID;
			req.session_key = m_cMemory.m_sessionKey;
			// A null data dictionary, the default, sends a pure fetch with no payload; update
			// requests pass the payload built by a PlayerData object's GetPacket.
			req.player_data = data;

			return req;
			
		}		

		#endregion

		#region upstream

		/// <summary>
		/// 回線健全性確認の応答要求
		/// </summary>
		public PacketCode RequestPingPong()
		{
			// Carries no fields of its own; it exists only to get a reply for this code.
			ReqPingPong packet = new ReqPingPong();

			return SendRequestPacket( packet );
		}

		/// <summary>
		/// ログイン要求
		/// </summary>
		public PacketCode RequestLogin()
		{
			ReqLogin packet = new ReqLogin();
			// Credentials come from memory rather than from parameters, so they must be stored
			// there before this is called.
			packet.user_id = m_cMemory.m_loginUserID;
			packet.entry_pass = m_cMemory.m_entryPass;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// フィールド参加要求
		/// </summary>
		public PacketCode RequestFieldJoin()
		{
			// 控室からのjoinの場合は、控室Joinのレスポンスで貰っている情報を用いる
			ReqFieldJoin packet = new ReqFieldJoin();
			// Without a stored anteroom join response the check_id is left at the packet's initial
			// value.
			if (m_cMemory.m_resAnteroomJoin != null)
			{
				packet.check_id = m_cMemory.m_resAnteroomJoin.check_id;
			}

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// フィールド退室要求
		/// </summary>
		public PacketCode RequestFieldLeave()
		{
			ReqFieldLeave packet = new ReqFieldLeave();

			return SendRequestPacket(packet);

		}

		/// <summary>
		/// 控室参加要求
		/// </summary>
		public PacketCode RequestAnteJoin()
		{
			ReqAnteroomJoin packet = new ReqAnteroomJoin();

			// Reports the tutorial as complete whenever IsTutorial is false, which includes every
			// case where the debug parameters object is missing.
			packet.is_tutorial_compleate = !IsTutorial();

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// フィールド状況 問い合わせ要求
		/// </summary>
		public PacketCode RequestFieldState()
		{
			ReqFieldState packet = new ReqFieldState();

			return SendRequestPacket(packet);
		}

		private bool IsTutorial()
		{
			// True only when the debug parameters exist, their tutorial switch is on, and the
			// connect object's tutorial state is below 97. The null check comes first so a missing
			// debug object short-circuits before its Tutorial member is read.
			return (CDebugParam.Instance != null) && CDebugParam.Instance.Tutorial.TutorialOn && (CCLConnect.Instance.m_iTutorialState < 97);
		}
		
		/// <summary>
		/// 最新FC無条件送信要求
		/// </summary>
		public PacketCode RequestNewestUpdate()
		{
			ReqNewestUpdate packet = new ReqNewestUpdate();
			// Asks for the count after the one already held; with m_haveFC at 41 the packet
			// carries 42.
			packet.field_count = (short)(m_cMemory.m_haveFC + 1);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// パーティー移動要求
		/// </summary>
		/// <param name="lsSendpartys"></param>
		public PacketCode RequestMoveParty( List<COneNotify> lsSendpartys, byte[] log )
		{
			// Converts the caller's party snapshots into parallel arrays, one slot per party, all
			// of the same length.
			ReqUnitUpdate req = new ReqUnitUpdate();

			// A null list gives a count of zero, and the block below is skipped, so the array
			// fields keep their initial values instead of becoming empty arrays.
			int iCount = (lsSendpartys != null) ? lsSendpartys.Count : 0;
			if (lsSendpartys != null)
			{
				req.list_PartyID = new byte[iCount];
				req.list_PosX = new short[iCount];
				req.list_PosY = new short[iCount];
				req.list_Angle = new short[iCount];
				req.list_Tap = new int[iCount];
				req.list_lag_compensation = new int[iCount];
				
				for (int ii = 0; ii < iCount; ++ii)
				{
					COneNotify pnt = lsSendpartys[ii];

					// The string party ID is turned into a number by CDef, then into a memory-side
					// index, and truncated to a byte for the packet.
					req.list_PartyID[ii] = (byte)m_cMemory.PartyIDToIndex(CDef.PartyID_StoI(pnt.m_sPartyID));
					req.list_PosX[ii] = CFixedPoint.ToShort((float)pnt.m_fAbsX);
					// The Z coordinate is sent in the PosY slot, so the packet's Y is the field's
					// depth axis; both go through CFixedPoint to become shorts.
					req.list_PosY[ii] = CFixedPoint.ToShort((float)pnt.m_fAbsZ);
					// The angle is normalized before fixed-point conversion so equivalent angles
					// are sent as the same short.
					req.list_Angle[ii] = CFixedPoint.ToShort(CMath.AngleNormalize((float)pnt.m_fAbsAngle));
					req.list_Tap[ii] = pnt.m_iTapStateRecv;
					req.list_lag_compensation[ii] = pnt.m_iLagCompensation;
				}
			}
			// An empty log array is sent as null, so the receiver sees "no log" the same way for
			// null and for zero-length input.
			if(log != null && log.Length == 0){
				log = null;
			}
			req.battlelog = log;

			return SendRequestPacket(req);

		}

		/// <summary>
		/// 戦果報告(図鑑情報、攻略情報用)
		/// </summary>
		/// <param name="result"></param>
		/// <param name="battlelog"></param>
		/// <returns></returns>
		public PacketCode RequestResultSubmit( GAME_RESULT result, byte[] battlelog = null )
		{
			// The result is stored before sending, so GameResult returns it at once, whatever the
			// reply turns out to be.
			m_cMemory.m_gameResult = result;
			
			// As in RequestMoveParty, a zero-length battle log is sent as null.
			if(battlelog != null && battlelog.Length == 0){
				battlelog = null;
			}

			ReqResultSubmit packet = new ReqResultSubmit();

			packet.victory_team = result.VictoryTeam;
			packet.battle_point = result.BattlePoint;
			packet.victory_type = result.VictoryType;
			packet.rank = result.Rank;
			packet.battlelog = battlelog;
			packet.list_daily_count = result.DailyCount;
			
			return SendRequestPacket(packet);

		}

		/// <summary>
		/// 戦闘メンバー１覧要求
		/// </summary>
		public PacketCode RequestBattleMember()
		{
			ReqBattleMember packet = new ReqBattleMember();

			return SendRequestPacket( packet );
		}

		/// <summary>
		/// 軍勢ゲージ送信要求
		/// </summary>
		/// <param name="east_gauge"></param>
		/// <param name="west_gauge"></param>
		/// <returns></returns>
		public PacketCode RequestFightGauge(short field_count, byte west_gauge, byte east_gauge)
		{
			// The parameters arrive as west then east, but the fields are set east first; each
			// value still goes to the field of its own name.
			ReqFightGauge packet = new ReqFightGauge();

			packet.field_count = field_count;
			packet.east_gauge = east_gauge;
			packet.west_gauge = west_gauge;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// スタンプ送信要求
		/// </summary>
		/// <param name="stamp_id"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <returns></returns>
		public PacketCode RequestStamp(int stamp_id, float x, float y, float z)
		{
			ReqStamp packet = new ReqStamp();
			packet.stamp_id = stamp_id;
			// Stamp coordinates are converted to fixed-point shorts, unlike RequestWeapon, which
			// sends raw floats.
			packet.x = CFixedPoint.ToShort(x);
			packet.y = CFixedPoint.ToShort(y);
			packet.z = CFixedPoint.ToShort(z);
			
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 吹き出し送信要求
		/// </summary>
		/// <param name="emotion_id"></param>
		/// <returns></returns>
		public PacketCode RequestEmotion(int emotion_id)
		{
			ReqEmotion packet = new ReqEmotion();
			packet.emotion_id = emotion_id;
			
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 待機部隊確定要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestSelectTroop(int troop_no)
		{
			ReqSelectTroop packet = new ReqSelectTroop();
			packet.troop_no = troop_no;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// グループクエスト武器要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestWeapon(float x, float y, byte gimmick_id)
		{
			ReqWeapon packet = new ReqWeapon();
			packet.gimmick_id = gimmick_id;
			// Position is sent as plain floats; compare RequestStamp, which converts to fixed
			// point.
			packet.x = x;
			packet.y = y;
			
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 認証＋アカウントチェック
		/// </summary>
		public PacketCode RequestC2Login(string garnorex_token, int region = 1, string fb_id = "", string invite_id = "",string invite_fbid = "")
		{
			// Cleared before sending so IsNewAccount cannot report a value left over from an
			// earlier login.
			m_cMemory.m_isNewAccount = false;
			
			ReqC2ClLogin packet = new ReqC2ClLogin();

			packet.garnorex_token = garnorex_token;
			packet.version = GetVersion();
			// Builds one pipe-separated string of device, graphics, feature and memory figures.
			// There is an empty field right after deviceType (two pipes in a row), so the position
			// of every later field counts that empty slot. The Profiler figures are taken at the
			// moment of the call.
			packet.device_name = SystemInfo.deviceModel
				+ "|" + SystemInfo.deviceName
				+ "|" + SystemInfo.deviceType
				+ "|"
				+ "|" + SystemInfo.graphicsDeviceID
				+ "|" + SystemInfo.graphicsDeviceName
				+ "|" + SystemInfo.graphicsDeviceVendor
				+ "|" + SystemInfo.graphicsDeviceVendorID
				+ "|" + SystemInfo.graphicsDeviceVersion
				+ "|" + SystemInfo.graphicsMemorySize
				+ "|" + SystemInfo.graphicsShaderLevel
				+ "|" + SystemInfo.npotSupport
				+ "|" + SystemInfo.operatingSystem
				+ "|" + SystemInfo.processorCount
				+ "|" + SystemInfo.processorType
				+ "|" + SystemInfo.supportedRenderTargetCount
				+ "|" + SystemInfo.supports3DTextures
				+ "|" + SystemInfo.supportsAccelerometer
				+ "|" + SystemInfo.supportsComputeShaders
				+ "|" + SystemInfo.supportsGyroscope
				+ "|" + SystemInfo.supportsImageEffects
				+ "|" + SystemInfo.supportsInstancing
				+ "|" + SystemInfo.supportsLocationService
				+ "|" + SystemInfo.supportsRenderTextures
				+ "|" + SystemInfo.supportsRenderToCubemap
				+ "|" + SystemInfo.supportsShadows
				+ "|" + SystemInfo.supportsSparseTextures
				+ "|" + SystemInfo.supportsStencil
				+ "|" + SystemInfo.supportsVibration
				+ "|" + SystemInfo.systemMemorySize
				+ "|" + Profiler.usedHeapSize
				+ "|" + Profiler.GetMonoUsedSize()
				+ "|" + Profiler.GetMonoHeapSize()
				+ "|" + Profiler.GetTotalAllocatedMemory()
				+ "|" + Profiler.GetTotalReservedMemory()
				+ "|" + Profiler.GetTotalUnusedReservedMemory();

			// KPI用に地域IDを変更できるようにする
			if((CDebugParam.Instance != null) && CDebugParam.Instance.UseKpiRegion)
			{
				// When the debug parameters enable it, the KPI region overrides the caller's
				// region argument; otherwise the argument is sent, defaulting to 1.
				packet.region = (int)CDebugParam.Instance.KpiRegion;
			}
			else
			{
				packet.region = region;
			}
			
			packet.fid = fb_id;
			packet.invite_id = invite_id;
			packet.invited_fid = invite_fbid;

			// The platform picks both the platform field and the auth type; every branch sets
			// both, so neither is left at its initial value.
			switch (Application.platform)
			{
				// Android and iPhone use the same auth mapping below: Master becomes
				// GARNOREX_ACCOUNT_AND, Ios becomes GARNOREX_IOS, and any other auth type becomes
				// GARNOREX_AND.
				case RuntimePlatform.Android:
					packet.platform = ePLATFORM.ANDROID;

					//マスタアカウント用
					if(CGarnorexIDAuthentication.Instance.m_cAuth.authType == com.garnorex.auth.AuthenticationType.Master)
					{
						packet.auth_type = Ord.Common.eAUTH_TYPE.GARNOREX_ACCOUNT_AND;
					}
					else if (CGarnorexIDAuthentication.Instance.m_cAuth.authType == com.garnorex.auth.AuthenticationType.Ios)
					{
						packet.auth_type = Ord.Common.eAUTH_TYPE.GARNOREX_IOS;
					}
					else
					{
						packet.auth_type = Ord.Common.eAUTH_TYPE.GARNOREX_AND;
					}

					break;
				case RuntimePlatform.IPhonePlayer:
					packet.platform = ePLATFORM.IOS;

					//マスタアカウント用
					if(CGarnorexIDAuthentication.Instance.m_cAuth.authType == com.garnorex.auth.AuthenticationType.Master)
					{
						packet.auth_type = Ord.Common.eAUTH_TYPE.GARNOREX_ACCOUNT_AND;
					}
					else if (CGarnorexIDAuthentication.Instance.m_cAuth.authType == com.garnorex.auth.AuthenticationType.Ios)
					{
						packet.auth_type = Ord.Common.eAUTH_TYPE.GARNOREX_IOS;
					}
					else
					{
						packet.auth_type = Ord.Common.eAUTH_TYPE.GARNOREX_AND;
					}

					break;
				// The three web players share one branch. The auth type starts as UNKNOWN and is
				// then overridden in order.
				case RuntimePlatform.OSXWebPlayer:
				case RuntimePlatform.WindowsWebPlayer:
				case RuntimePlatform.WebGLPlayer:
					packet.platform = ePLATFORM.FACEBOOK;
					packet.auth_type = eAUTH_TYPE.UNKNOWN; //default

					//FaceBook用
					if(CStartUp.Instance != null && CStartUp.Instance.m_bFaceBookLogin)
					{
						// Facebook login sets FACEBOOK, but the Android and Ios auth checks below
						// run afterwards and take precedence if either matches.
						packet.auth_type = eAUTH_TYPE.FACEBOOK;
					}
					
					//マスタアカウント用
					if(CGarnorexIDAuthentication.Instance.m_cAuth.authType == com.garnorex.auth.AuthenticationType.Android)
					{
						packet.auth_type = eAUTH_TYPE.GARNOREX_AND;
					}
					else if (CGarnorexIDAuthentication.Instance.m_cAuth.authType == com.garnorex.auth.AuthenticationType.Ios)
					{
						packet.auth_type = eAUTH_TYPE.GARNOREX_IOS;
					}
					
					break;
				// Any other runtime, including the editor or desktop players, reports UNKNOWN for
				// both fields.
				default:
					packet.platform = ePLATFORM.UNKNOWN;
					packet.auth_type = eAUTH_TYPE.UNKNOWN;
					break;
			}
			
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// マッチング開始
		/// </summary>
		public PacketCode RequestMatching(int event_id)
		{
			ReqC2ClMatchingEntry packet = new ReqC2ClMatchingEntry();

			packet.user_id = m_cMemory.m_loginUserID;
			// GetRegionNumber always returns 0, so every matching request carries region 0.
			packet.region_no = GetRegionNumber();
			packet.version = GetVersion();
			packet.session_key = m_cMemory.m_sessionKey;
			packet.event_id = event_id;
			packet.is_tutorial_compleate = true;
			
			// Mirrors RequestAnteJoin: the flag starts true and is cleared only while IsTutorial
			// holds.
			if( IsTutorial() )
			{
				packet.is_tutorial_compleate = false;
			}

			// The point is sent and logged only when the stored key differs from String.Empty;
			// otherwise the packet keeps its initial value.
			if( m_cMemory.m_mKeyPoint != string.Empty )
			{
				packet.mkey_point = m_cMemory.m_mKeyPoint;
				PacketLog.Write( "マッチングポイント：" + packet.mkey_point );
			}

			//マッチングが成立して初めてtrueになるフラグ(true：失敗 false：成功)
			m_cMemory.m_matchingComplete = false;

			// m_matchingComplete is set to false on the line above before sending, so
			// MatchingComplete reads false from the moment a new matching starts until something
			// sets it again.
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// マッチングポイント参照
		/// </summary>
		public PacketCode RequestMatchingPoint(int event_id = 1 )
		{
			// Reads the matching point for one event; event_id defaults to 1.
			ReqPlayerDataMatchingPoint packet = new ReqPlayerDataMatchingPoint();

			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.event_id = event_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 部隊編成データ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestTroops()
		{
			// A plain player-data fetch; it and the other fetches below differ only in packet
			// code.
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_TROOPS);

			return SendRequestPacket(packet);

		}

		/// <summary>
		/// 部隊編成整理要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestTroopsOrganized()
		{
			// リザルト画面から同じデータを使用されてしまうので、先に削除する
			m_cMemory.m_troopsOrganized = null;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_TROOPSORGANIZED);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 部隊編成データ更新要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestTroopsUpdate( PlayerDataTroops troops )
		{
			// The caller's troops object is serialized with GetPacket and sent as the update
			// payload.
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_TROOPS_UPDATE, troops.GetPacket());

			return SendRequestPacket(packet);
		}
		
		public void SetTroopsTraining( PlayerDataBattleMember battleMember )
		{
            // Writes the battle member into CDU_corps directly, without any packet; OwnBattleData
            // reads from the same store.
            CDU_corps.SetData(battleMember);			
		}

		/// <summary>
		/// プレイヤーデータ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestPlayerData()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_PLAYER);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// プレイヤーネーム更新
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestPlayerNameUpdate( string name )
		{
			// A fresh PlayerDataPlayer with only the name set, so the payload carries only that
			// field.
			PlayerDataPlayer player = new PlayerDataPlayer();
			player.name = name;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_PLAYER_NAME_UPDATE, player.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// チュートリアル進行度を更新する
		/// </summary>
		public PacketCode RequestTutorialProgressUpdate( int progress )
		{
			// The other single-field player updates below follow the same pattern: a new
			// PlayerDataPlayer with one value set, then the matching update code.
			PlayerDataPlayer player = new PlayerDataPlayer();
			player.st_tutorial_complete = progress;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_TUTORIAL_PROGRESS_UPDATE, player.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 顔アイコンを更新する
		/// </summary>
		public PacketCode RequestFaceIconUpdate( int id )
		{
			PlayerDataPlayer player = new PlayerDataPlayer();
			player.uid_face = id;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_FACE_ICON_UPDATE, player.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 自己紹介テキストを更新
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestMessageUpdate( string message )
		{
			PlayerDataPlayer player = new PlayerDataPlayer();
			player.message = message;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_MESSAGE_UPDATE, player.GetPacket());

			return SendRequestPacket(packet);
		}
		
		/// <summary>
		/// 所有戦場データ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestOwnBattleData()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_BATTLEMEMBER);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// クエストデータ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestQuest()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_QUEST);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// クエストデータ更新要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestQuestUpdate( int questID, int score )
		{
			// Cleared first so QuestReward does not show the reward of an earlier quest while this
			// update is pending.
			m_cMemory.m_questReward = null;
			
			PlayerDataQuest packet = new PlayerDataQuest();
			// Sends a single quest: one-element parallel arrays pair the quest ID with its score.
			packet.ary_mid = new int[1];
			packet.ary_value = new int[1];
			packet.ary_mid[0] = questID;
			packet.ary_value[0] = score;

			ReqPlayerData req = CreateReqPlayerData(PacketCode.PC_PDATA_QUEST_UPDATE, packet.GetPacket());

			return SendRequestPacket(req);
		}

		/// <summary>
		/// クエスト開始要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestQuestStart( int questID )
		{
			// Only the quest ID array is filled; the value array is left at its initial value for
			// a start request.
			PlayerDataQuest packet = new PlayerDataQuest();
			packet.ary_mid = new int[1];
			packet.ary_mid[0] = questID;
			
			ReqPlayerData req = CreateReqPlayerData(PacketCode.PC_PDATA_QUEST_START, packet.GetPacket());

			return SendRequestPacket(req);			
		}
		
		/// <summary>
		/// OpenEventクエスト開催日設定
		/// </summary>
		public PacketCode RequestOpenQuestPurcahse( int questID )
		{
			ReqDsOpenQuestPurchase packet = new ReqDsOpenQuestPurchase();
			// Direct-server requests such as this one carry user ID and session key explicitly
			// instead of going through CreateReqPlayerData.
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.quest_id = questID;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 実績データ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestAchievement()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_ACHIEVEMENT);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 実績データ更新要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestAchievementUpdate( PlayerDataAchievement achievemet )
		{
			// Sends whatever IDs and values the caller's achievement object holds.
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_ACHIEVEMENT_UPDATE, achievemet.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 実績データ更新要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestAchievementUpdate( int id )
		{
			PlayerDataAchievement achievemet = new PlayerDataAchievement();
			// Convenience overload that wraps one achievement ID in a one-element array.
			achievemet.ary_mid = new int[] { id };

			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_ACHIEVEMENT_UPDATE, achievemet.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// スコアデータ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestScore()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_SCORE);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// スコアデータ更新要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestScoreUpdate( PlayerDataScore score )
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_SCORE_UPDATE, score.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 図鑑データ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestCollection()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_COLLECTION);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// ニックネームデータ取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestNickName()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_NICKNAME);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// ニックネーム更新
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestNickNameUpdate( int nickname )
		{
			PlayerDataPlayer player = new PlayerDataPlayer();
			player.nickname = nickname;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_NICKNAME_UPDATE, player.GetPacket());

			return SendRequestPacket(packet);
		}
		
		/// <summary>
		/// スタンプ・吹き出し用セリフのデータ取得
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestEmotionData()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_EMOTION);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// スタンプ・吹き出し用セリフの設定
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestEmotionUpdate( int emotion1, int emotion2, int emotion3 )
		{
			PlayerDataPlayer player = new PlayerDataPlayer();
			// The three stamp slots are set together, so all three are sent in one update.
			player.stamp1 = emotion1;
			player.stamp2 = emotion2;
			player.stamp3 = emotion3;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_EMOTION_UPDATE, player.GetPacket());

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// アイテムデータ(機体パーツ)取得要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestItem()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_ITEM);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 機体合成
		/// </summary>
		/// <param name="skin_id"></param>
		public PacketCode RequestCraftUnit(int skin_id)
		{
			ReqDsCraftUnit packet = new ReqDsCraftUnit();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.skin = skin_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 機体解体
		/// </summary>
		/// <param name="serial_list"></param>
		public PacketCode RequestDestroyUnit(int[] serial_list)
		{
			ReqDsDestroyUnit packet = new ReqDsDestroyUnit();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.list_serial = serial_list;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 機体育成
		/// </summary>
		/// <param name="serial"></param>
		/// <param name="potential"></param>
		/// <param name="level"></param>
		public PacketCode RequestGrowUnit(int serial, int potential, int level)
		{
			ReqDsGrowUnit packet = new ReqDsGrowUnit();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.serial = serial;
			packet.potential = potential;
			packet.level = level;
			
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 拡張ポテンシャル開放
		/// </summary>
		/// <param name="serial"></param>
		/// <param name="lv"></param>
		/// <returns></returns>
		public PacketCode RequestAddExtraPotential(int serial, int lv)
		{
			ReqDsAddExtraPotential packet = new ReqDsAddExtraPotential();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.serial = serial;
			packet.lv = lv;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 機体の状態表示を入れ替える
		/// </summary>
		/// <param name="serial_list"></param>
		/// <param name="status_list"></param>
		public PacketCode RequestSetUnitStatus(int[] serial_list, byte[] status_list)
		{
			ReqDsSetUnitStatus packet = new ReqDsSetUnitStatus();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.list_serial = serial_list;
			packet.list_status = status_list;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// グループクエスト参加通知を送る
		/// </summary>
		public PacketCode RequestGroupEntry( int event_id, string group_pass, int group_status)
		{
			// Nullable level and face values default to 0 when absent. The group pass and session
			// key travel with the request.
			var req = new ReqC2ClGroupEntry
			{
				user_id = m_cMemory.m_loginUserID,
				god_level = m_cMemory.m_playerData.num_godlevel ?? 0,
				name = m_cMemory.m_playerData.name,
				face_no = m_cMemory.m_playerData.uid_face ?? 0,
				group_pass = group_pass,
				session_key = m_cMemory.m_sessionKey,
				event_id = event_id,
				group_status = group_status,
			};

			// The member list is replaced with a new one holding only this player, so any earlier
			// group's members are dropped before the request goes out.
			m_cMemory.m_groupMemberList = new List<GroupMember>();

			// Level and icon values of 1 or less are shown as 2; for example a missing god level
			// becomes 0 and then 2, while 5 stays 5. The packet itself keeps the unadjusted
			// values.
			var info = new GroupMember
				{
					user_id		= req.user_id,
					name		= req.name,
					level		= (req.god_level <=1)? 2 : req.god_level,
					icon		= (req.face_no <=1)? 2 : req.face_no,
				};

			m_cMemory.m_groupMemberList.Add(info);

			// The pass is kept for RequestGroupCancel and RequestGroupEntryTeam, which read it
			// back, so this call must come before them.
			m_cMemory.m_groupPass = group_pass;


			return SendRequestPacket(req);
		}
		
		/// <summary>
		/// グループマッチング成立後キャンセル
		/// </summary>
		public PacketCode RequestGroupCancel()
		{
			// Cancels using the pass stored by RequestGroupEntry.
			ReqC2ClGroupCancel req = new ReqC2ClGroupCancel
			{
				user_id = m_cMemory.m_loginUserID,
				group_pass = m_cMemory.m_groupPass
			};

			return SendRequestPacket(req);
		}

		/// <summary>
		/// グループチーム選択通知
		/// </summary>
		public PacketCode RequestGroupEntryTeam(int team )
		{
			ReqC2ClGroupEntryTeam req = new ReqC2ClGroupEntryTeam
			{
				user_id = m_cMemory.m_loginUserID,
				session_key = m_cMemory.m_sessionKey,
				team_number = team,
				group_pass = m_cMemory.m_groupPass
			};

			return SendRequestPacket(req);
		}

		/// <summary>
		/// ライバルリスト取得
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestRivalList(eRivalStatus status, int page_no)
		{
			// The rival status enum is sent as its numeric value; page_no selects which page of
			// the list is returned.
			ReqFsClRivalList packet = new ReqFsClRivalList();

			packet.user_id = m_cMemory.m_loginUserID;
			packet.page_no = page_no;
			packet.status = (int)status;

			return SendRequestPacket(packet);
		}

		/// <summary>
		///　ライバルリスト更新
		/// </summary>
		/// <param name="status"></param>
		/// <returns></returns>
		public PacketCode RequestRivalUpdate(int target_user_id, eRivalStatus status)
		{
			// Sends the new status for one target user; the status travels as its numeric value.
			ReqFsClRivalUpdate packet = new ReqFsClRivalUpdate();

			packet.user_id = m_cMemory.m_loginUserID;
			packet.target_id = target_user_id;
			packet.status = (int)status;

			return SendRequestPacket(packet);
		}

		/// <summary>
		///　ライバル詳細取得
		/// </summary>
		/// <param name="target_user_id"></param>
		/// <returns></returns>
		public PacketCode RequestRivalDetail(int target_user_id)
		{
			ReqFsClRivalDetail packet = new ReqFsClRivalDetail();

			packet.user_id = m_cMemory.m_loginUserID;
			packet.target_id = target_user_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		///　ライバル数取得
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestRivalCount()
		{
			ReqFsClRivalCount packet = new ReqFsClRivalCount();

			packet.user_id = m_cMemory.m_loginUserID;

			return SendRequestPacket(packet);
		}

		/// <summary>
		///　ライバル検索取得
		/// </summary>
		/// <param name="player_id"></param>
		/// <returns></returns>
		public PacketCode RequestRivalSearch(string player_id)
		{
			ReqFsClRivalSearch packet = new ReqFsClRivalSearch();

			packet.user_id = m_cMemory.m_loginUserID;
			packet.player_id = player_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 強化素材取得
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestTakeMaterial()
		{
			ReqDsTakeMaterial packet = new ReqDsTakeMaterial();
			
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 戦車基地の強化
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestUpgradeTank()
		{
			ReqDsUpgradeMaterialTank packet = new ReqDsUpgradeMaterialTank();

			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 開催中のイベント情報の取得
		/// </summary>
		public PacketCode RequestEventBattleOpenList()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_C2_CL_OEPN_EVENTLIST);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// デイリーランキング勝率要求
		/// </summary>
		public PacketCode RequestDailyRank()
		{
			ReqRsDailyRank packet = new ReqRsDailyRank();
			packet.user_id = m_cMemory.m_loginUserID;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// イベント別デイリーランキング要求
		/// </summary>
		public PacketCode RequestEventRank( int[] event_id )
		{
			ReqRsEventRank packet = new ReqRsEventRank();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.list_event_id = event_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 個人精算用ランキング集計要求
		/// </summary>
		public PacketCode RequestEventRankingRange( int event_id )
		{
            ReqRsEventRankingRange packet = new ReqRsEventRankingRange();
            packet.user_id = m_cMemory.m_loginUserID;
            packet.event_id = event_id;

            return SendRequestPacket(packet);
		}

		#region 課金

		/// <summary>
		/// ストアボックス問い合わせ・ガチャ目玉
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestUpdateStorebox( bool isSpecialGacha = false, int exchangeLevel = 0, int exchangeUnitSerial = 0, int exchangePotential = 0 )
		{
			ReqDsClUpdateStorebox packet = new ReqDsClUpdateStorebox();
			// The shop region is the numeric value of the web domain currently chosen in
			// CWebAPIAccess.
			packet.shop_region = (int)CWebAPIAccess.Instance.m_eUseWebDomain;
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			// The exchange values default to 0, so a plain call sends no exchange request.
			packet.special_gacha = isSpecialGacha;
			packet.exchange_level = exchangeLevel;
			packet.exchange_potential = exchangePotential;
			packet.exchange_unit_serial = exchangeUnitSerial;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// アイテムボックス取得
		/// </summary>
		public PacketCode RequestItemboxList(int page_no)
		{
			ReqDsClItemboxList packet = new ReqDsClItemboxList();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.page_no = page_no;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// アイテムボックス課金要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestItemboxGet(int[] list_item_id)
		{
			ReqDsClItemboxGet packet = new ReqDsClItemboxGet();
			packet.shop_region = (int)CWebAPIAccess.Instance.m_eUseWebDomain;
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.list_item_id = list_item_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 通常ガチャ情報要求
		/// </summary>
		public PacketCode RequestNormalGachaInfo()
		{
			ReqDsNormalGachaInfo packet = new ReqDsNormalGachaInfo();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.gacha_id = 1;//蛍火（オタカラ集め）

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 通常ガチャ
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestNormalGacha( int count )
		{
			// The count-only overload sends gacha ID 0.
			return RequestNormalGacha( count, 0 );
		}

		/// <summary>
		/// 通常ガチャ
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestNormalGacha( int count, int gachaID )
		{
			ReqDsNormalGacha packet = new ReqDsNormalGacha();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.gacha_id = gachaID;
			packet.ticket_cnt = count;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 戦車パーツをもらう画面表示
		/// </summary>
		public PacketCode RequestSupportRecv()
		{
			ReqDsClFbSupportRecv packet = new ReqDsClFbSupportRecv();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 戦車パーツを送る
		/// </summary>
		public PacketCode RequestSupportSend(int target_user_id,string target_fb_id)
		{
			// Friend-server requests such as this one send the user ID without a session key.
			ReqFsClFbSupportSend packet = new ReqFsClFbSupportSend();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.target_uid = target_user_id;
			packet.target_fid = target_fb_id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 戦車パーツ贈ることができるフレンド一覧
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestSupportList()
		{
			ReqFsClFbSupportList packet = new ReqFsClFbSupportList();
			packet.user_id = m_cMemory.m_loginUserID;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 戦車パーツ送る数リセット
		/// </summary>
		public PacketCode RequestSupportDelete(string target_fb_id)
		{
			ReqFsClFbSupportDelete packet = new ReqFsClFbSupportDelete();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.target_fid = target_fb_id;
				
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// ランキングボーナスが取得できる回数を取得
		/// </summary>
		public PacketCode RequestChallengeInfo()
		{
			ReqDsClChallengeInfo packet = new ReqDsClChallengeInfo();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			return SendRequestPacket(packet);
		}

		/// <summary>
		/// 期間限定ランキングシーズン情報要求
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestSeasonInfo()
		{
			ReqDsClSeasonInfo packet = new ReqDsClSeasonInfo();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			return SendRequestPacket(packet);
		}

		/// <summary>
        /// ショップ情報を要求
        /// </summary>
		public PacketCode RequestShopInfo()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_DS_CL_SHOP_INFO);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// ロビー到達報酬を取得
		/// </summary>
		/// <returns></returns>
		public PacketCode RequestLobiReward( )
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_DS_CL_SNS_POST_LOBI);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// Twitter連携報酬を取得するリクエストパケット
		/// </summary>
		public PacketCode RequestTwitterReward()
		{
			// The flag is cleared before the request, so ViewTwitterReward reads false until it is
			// set again.
			m_cMemory.m_bViewTwitterReward = false;
			
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_DS_CL_SNS_POST_TWITTER);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// ショップで有償石を利用して購入
		/// </summary>
		public PacketCode RequestTokenShop( int id )
		{
			ReqDsClTokenShop packet = new ReqDsClTokenShop();
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;
			packet.id = id;

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// ガチャチケット交換
		/// </summary>
		public PacketCode RequestExchangeGachaTicket()
		{
			ReqDsClExchangeGachaTicket packet = new ReqDsClExchangeGachaTicket();
			packet.shop_region = (int)CWebAPIAccess.Instance.m_eUseWebDomain;
			packet.user_id = m_cMemory.m_loginUserID;
			packet.session_key = m_cMemory.m_sessionKey;

			return SendRequestPacket(packet);
		}
		
		#endregion
		
		/// <summary>
		/// ユニットのオーラ情報取得要求
		/// </summary>
		public PacketCode RequestUnitAura()
		{
			ReqPlayerData packet = CreateReqPlayerData(PacketCode.PC_PDATA_UNITAURA);

			return SendRequestPacket(packet);
		}

		/// <summary>
		/// Client現在値取得
		/// </summary>
		/// <returns></returns>
		public string GetDebugID()
		{
			return m_cMemory.m_debugID;
		}

		/// <summary>
		/// リージョン番号取得
		/// </summary>
		/// <returns></returns>
		private byte GetRegionNumber()
		{
			// Always returns 0, which is what RequestMatching sends as region_no.
			return 0;
		}

		/// <summary>
		/// ＩＤ取得
		/// </summary>
		/// <returns></returns>
		private string GetGarnorexID()
		{
			// Falls back to the fixed ID "test01" when no debug ID is stored.
			if (m_cMemory.m_debugID == string.Empty)
			{
				return "test01";
			}

			return m_cMemory.m_debugID;
		}
		
		/// <summary>
		/// アプリケーションバージョン取得
		/// </summary>
		/// <returns></returns>
		private string GetVersion()
		{
			// Null until SetVersion is called.
			return m_applicationVersion;
		}

		#endregion

		#region downstream

		/// <summary>
		/// 参加可能サーバー --- ゲームサーバー　IPアドレス＋ポート番号
		/// </summary>
		public string GameServerAddress
		{
			get { return m_cMemory.m_gsvAddress; }
		}

		/// <summary>
		/// 参加可能サーバー --- ゲームサーバー　サービス名
		/// </summary>
		public string GameServerName
		{
			get { return m_cMemory.m_gsvName; }
		}

		/// <summary>
		/// ゲームサーバー --- プレイヤーデータサーバー　IPアドレス＋ポート番号
		/// </summary>
		public string PlayerDataServerAddress
		{
			get { return m_cMemory.m_pdsvAddress; }
		}

		/// <summary>
		/// ゲームサーバー --- フレンドサーバー　IPアドレス＋ポート番号
		/// </summary>
		public string FriendServerAddress
		{
			get { return m_cMemory.m_fsvAddress; }
		}

		/// <summary>
		/// ゲームサーバー --- フレンドサービス名
		/// </summary>
		public string FriendServerName
		{
			get { return m_cMemory.m_fsvName; }
		}

		/// <summary>
		/// ゲームサーバー --- ランキングサーバー　IPアドレス＋ポート番号
		/// </summary>
		public string RankingServerAddress
		{
			get { return m_cMemory.m_rsvAddress; }
		}
		
		/// <summary>
		/// ゲームサーバー --- ランキングサービス名
		/// </summary>
		public string RankingServerName
		{
			get { return m_cMemory.m_rsvName; }
		}
		
		/// <summary>
		/// ログインユーザID取得は cMemory に移動
		/// </summary>
		public string LoginUserID
		{
			// Memory holds the login user ID as a number; this formats it as a human player's
			// string ID through CDef.
			get { return CDef.UserID_ItoS(m_cMemory.m_loginUserID, ePLAYERTYPE.HUMAN_PLAYER); }
		}

		/// <summary>
		/// ログインプレイヤーID取得
		/// </summary>
		public string LoginPlayerID
		{
			get { return m_cMemory.m_loginPlayerID; }
		}

		/// <summary>
		/// 自分の部隊ID・既存パーティーID(movePartyで利用)
		/// </summary>
		public string JoinPartyID
		{
			// Converts the numeric party ID in memory to its string form through CDef.
			get { return CDef.PartyID_ItoS(m_cMemory.m_joinPartyID); }
		}

		/// <summary>
		/// 自分のチームID・既存チームID
		/// </summary>
		public eTEAMID JoinTeamID
		{
			get { return m_cMemory.m_joinTeamID; }
		}

		/// <summary>
		/// 参加フィールド番号・参加したフィールド（MoveBattleScreenで利用）
		/// </summary>
		public int JoinFieldNo
		{
			get { return m_cMemory.m_joinFieldNo; }
		}

		/// <summary>
		/// 乱数のシード値を取得
		/// </summary>
		public int FieldRandomSeed
		{
			get { return m_cMemory.m_fieldRandomSeed; }
		}

		/// <summary>
		/// 自分がフィールド内にいるかどうか
		/// </summary>
		public bool IsInJoinPlayer
		{
			get { return m_cMemory.m_isInJoinPlayer; }
		}

		/// <summary>
		/// フィールド進行状態
		/// </summary>
		public FieldState FieldState
		{
			get { return m_cMemory.m_fieldState; }
		}

		/// <summary>
		/// バトル開始までの残りフィールドカウント
		/// </summary>
		public int TimeUntilStart
		{
			get { return m_cMemory.m_timeUntilStart; }
			// The only setter among these properties; it writes straight into memory, so every
			// reader of the same memory sees the new value.
			set { m_cMemory.m_timeUntilStart = value; }
		}

		/// <summary>
		/// ゲーム戦果報告（勝敗チーム・ポイント・手順）
		/// </summary>
		public GAME_RESULT GameResult
		{
			get { return m_cMemory.m_gameResult; }
		}

		/// <summary>
		/// 割り当て済みパーティーIDリスト（戦果報告で利用）
		/// </summary>
		public List<string> AssignedParties
		{
			get { return m_cMemory.m_assignedParties; }
		}
		
		/// <summary>
		/// 戦闘部隊情報を取得
		/// </summary>
		public Dictionary<string,PlayerDataBattleMember> BattleMember
		{
			get
			{
				// The dictionary itself is returned, not a copy, so changes made by the caller
				// land in memory.
				return m_cMemory.m_dictBattleMember;
			}
		}
		
		/// <summary>
		/// 最新フィールドカウント番号取得
		/// </summary>
		public int NewestFC
		{
			get { return m_cMemory.m_newestFC; }
		}

		/// <summary>
		/// 保有フィールドカウント番号取得
		/// </summary>
		public int HaveFC
		{
			get { return m_cMemory.m_haveFC; }
		}

		/// <summary>
		/// 補間演算上限
		/// </summary>
		public int MaxAT
		{
			get { return m_cMemory.m_absMaxTime; }
		}

		/// <summary>
		/// フィールドカウント情報取得
		/// </summary>
		public Dictionary<int, COneFC> dtFC
		{
			get { return m_cMemory.m_dtFC; }
		}

		/// <summary>
		/// アブソリュートタイム情報取得
		/// </summary>
		public Dictionary<int, COneAT> dtAT
		{
			get { return m_cMemory.m_dtAT; }
		}

		/// <summary>
		/// 指定時刻で情報取得
		/// </summary>
		/// <param name="time"></param>
		/// <returns></returns>
		public COneAT GetRecv(int time)
		{
			// Negative times are clamped to 0, so -5 reads entry 0. A time with no entry makes the
			// dictionary indexer throw KeyNotFoundException.
			return m_cMemory.m_dtAT[time < 0 ? 0 : time];
		}

		/// <summary>
		/// 通信バッファリセット
		/// </summary>
		public void ResetRecvBuff()
		{
			// Delegates the reset to memory; nothing in this class is cleared besides what Reset
			// does there.
			m_cMemory.Reset();
		}

		/// <summary>
		/// 自分の初期位置を先に教える処理
		/// </summary>
		/// <param name="lsNotify"></param>
		public void SetInitPos(List<COneNotify> lsNotify)
		{
			// Sends the initial positions as a normal move request with no battle log; the
			// returned packet code is discarded.
			RequestMoveParty(lsNotify, null);
		}

		/// <summary>
		/// マッチングが完了したか
		/// </summary>
		public bool MatchingComplete
		{
			get { return m_cMemory.m_matchingComplete; }
		}

		/// <summary>
		/// スタンプID
		/// </summary>
		public int StampID
		{
			get { return m_cMemory.m_stampID; }
		}

		/// <summary>
		/// スタンプ投入座標
		/// </summary>
		/// <returns></returns>
		public Vector3 StampPos
		{
			get { return m_cMemory.m_stampPos; }
		}

		/// <summary>
		/// 吹き出しID
		/// </summary>
		public int EmotionID
		{
			get { return m_cMemory.m_emotionID; }
		}

		/// <summary>
		/// 吹き出し投入部隊
		/// </summary>
		/// <returns></returns>
		public int EmotionPartyID
		{
			get { return m_cMemory.m_emotionPartyID; }
		}

		/// <summary>
		/// 強制退室の理由
		/// </summary>
		public eFORCELEAVE_CAUSE ForceLeaveCause
		{
			get { return m_cMemory.m_forceLeaveCause; }
		}

		/// <summary>
		/// ゲーム開始時刻(yyyyMMdd_HHmmss形式の文字列)
		/// </summary>
		/// <returns></returns>
		public string StrGameStartTime
		{
			get { return m_cMemory.m_gameStartTime; }
		}

		/// <summary>
		/// ゲームログ出力に合わせてサフィックスを返す
		/// </summary>
		/// <returns></returns>
		public string GetGameLogSuffix()
		{
			// Joins start time, field number and user ID with underscores; with start time S,
			// field 3 and user 12 the result is "_S_3_12".
			return string.Format("_{0}_{1}_{2}", m_cMemory.m_gameStartTime, m_cMemory.m_joinFieldNo, m_cMemory.m_loginUserID);
		}

		/// <summary>
		/// 部隊編成情報
		/// </summary>
		public PlayerDataTroops TroopsData
		{
			get { return m_cMemory.m_troops; }
		}
		
		/// <summary>
		/// 部隊編成情報
		/// </summary>
		public PlayerDataTroopsOrganized TroopsOrganizedData
		{
			get { return m_cMemory.m_troopsOrganized; }
		}

		/// <summary>
		/// プレイヤー情報
		/// </summary>
		public PlayerDataPlayer PlayerData
		{
			get { return m_cMemory.m_playerData;}
		}

		/// <summary>
		/// 実績情報
		/// </summary>
		public PlayerDataAchievement AchievementData
		{
			get { return m_cMemory.m_achievement;}
		}

		/// <summary>
		/// スコア情報
		/// </summary>
		public PlayerDataScore ScoreData
		{
			get { return m_cMemory.m_score;}
		}

		/// <summary>
		/// クエスト情報
		/// </summary>
		public PlayerDataQuest QuestData
		{
			get { return m_cMemory.m_quest;}
		}

		/// <summary>
		/// 所有戦場情報
		/// </summary>
		public PlayerDataBattleMember OwnBattleData
		{
			get 
			{
                // A new CDU_corps is created on each read, and unit 0 is queried. The result is
                // whatever GetCorpsInUnit writes into the reference, which starts as null.
                PlayerDataBattleMember battleMember = null;
                CDU_corps dbCorps = new CDU_corps();
                dbCorps.GetCorpsInUnit(0, ref battleMember);
                return battleMember;
			}
		}

		/// <summary>
		/// クエスト報酬
		/// </summary>
		public int[] QuestReward
		{
			get { return m_cMemory.m_questReward;}
		}

		/// <summary>
		/// 新規アカウントか
		/// </summary>
		public bool IsNewAccount
		{
			get { return m_cMemory.m_isNewAccount;}
		}

		/// <summary>
		/// 西プレイヤー
		/// </summary>
		public string[] WestUserIDs
		{
			get { return m_cMemory.m_westUser;}
		}

		/// <summary>
		/// 東プレイヤー
		/// </summary>
		public string[] EastUserIDs
		{
			get { return m_cMemory.m_eastUser;}
		}

		/// <summary>
		/// 抽選プレイヤー
		/// </summary>
		public string[] BriefingUserIDs
		{
			get { return m_cMemory.m_aryUser;}
		}

		/// <summary>
		/// マップID
		/// </summary>
		public int MapID
		{
			get { return m_cMemory.m_mapID; }
		}
		
		/// <summary>
		/// プレイヤーの図鑑情報
		/// </summary>
		public PlayerDataCollection CollectionData
		{
			get { return m_cMemory.m_collection; }
		}
		
		/// <summary>
		/// プレイヤーのニックネーム情報
		/// </summary>
		public PlayerDataNickName NickNameData
		{
			get { return m_cMemory.m_nickname; }
		}
		
		/// <summary>
		/// プレイヤーのアイテム情報(機体パーツ、汎用戦車砲)
		/// </summary>
		public PlayerDataItem ItemData
		{
			get { return m_cMemory.m_item; }
		}
		
		/// <summary>
		/// プレイヤーのスタンプ・吹き出し用セリフ情報
		/// </summary>
		public PlayerDataEmotion EmotionData
		{
			get { return m_cMemory.m_emotion; }
		}

		/// <summary>
		/// 機体合成レスポンスデータ
		/// </summary>
		public ResDsCraftUnit ResultOfCraftUnit
		{
			get { return m_cMemory.m_resCraftUnit; }
		}

		/// <summary>
		/// 機体解体レスポンスデータ
		/// </summary>
		public ResDsDestroyUnit ResultOfDestroyUnit
		{
			get { return m_cMemory.m_resDestroyUnit; }
		}

		/// <summary>
		/// 機体育成レスポンスデータ
		/// </summary>
		public ResDsGrowUnit ResultOfGrowUnit
		{
			get { return m_cMemory.m_resGrowUnit; }
		}

		/// <summary>
		/// 拡張ポテンシャル増加要求レスポンスデータ
		/// </summary>
		public ResDsAddExtraPotential ResultOfAddExtraPotential
		{
			get { return m_cMemory.m_resAddExtraPotential; }
		}

		/// <summary>
		/// グループクエストパスワード
		/// </summary>
		public string GroupPassword
		{
			get { return m_cMemory.m_groupPass; }
		}

		/// <summary>
		/// グループクエストメンバーリスト
		/// </summary>
		public List<GroupMember> GroupMemberList
		{
			get { return m_cMemory.m_groupMemberList; }
		}

		/// <summary>
		/// グループクエスト参加時の結果
		/// </summary>
		public GROUP_NOTIFY ResultOfGroupEntry
		{
			get { return m_cMemory.m_resultOfGroupEntry; }
		}

		/// <summary>
		/// グループクエスト通知状態
		/// </summary>
		public GROUP_NOTIFY GroupState
		{
			get { return m_cMemory.m_groupState; }
		}

		/// <summary>
		/// グループクエスト赤リスト
		/// </summary>
		public List<int> GroupListRed
		{
			get { return m_cMemory.m_groupLstRed; }
		}

		/// <summary>
		/// グループクエスト青リスト
		/// </summary>
		public List<int> GroupListBlue
		{
			get { return m_cMemory.m_groupLstBlue; }
		}

		/// <summary>
		/// ライバルリスト結果
		/// </summary>
		public ResFsClRivalList RivalList
		{
			get { return m_cMemory.m_resRivalList; }
		}

		/// <summary>
		/// ライバル詳細
		/// </summary>
		public ResFsClRivalDetail RivalDetail
		{
			get { return m_cMemory.m_resRivalDetail; }
		}

		/// <summary>
		/// フォロー数
		/// </summary>
		public int FollowCount
		{
			get { return m_cMemory.m_followCount; }
		}

		/// <summary>
		/// フォロワー数
		/// </summary>
		public int FollowerCount
		{
			get { return m_cMemory.m_followerCount; }
		}

		/// <summary>
		/// ブラック数
		/// </summary>
		public int BlackCount
		{
			get { return m_cMemory.m_blackCount; }
		}

		/// <summary>
		/// 検索ユーザID
		/// </summary>
		public int SearchUserID
		{
			get { return m_cMemory.m_searchUserID; }
		}

		/// <summary>
		/// ライバル要求結果
		/// </summary>
		public eRESULT_RIVAL RivalResult
		{
			get { return m_cMemory.m_rivalResult; }
		}

		/// <summary>
		/// 素材貯蓄庫士官数
		/// </summary>
		public ResDsTakeMaterial ResultOfTakeMaterial
		{
			get { return m_cMemory.m_resTakeMaterial; }
		}

		/// <summary>
		/// 戦車基地強化結果
		/// </summary>
		public eRESULT_UPGARADE ResultOfUpgradeTank
		{
			get { return m_cMemory.m_resUpgradeTank; }
		}

		/// <summary>
		/// OpenEventListのレスﾎﾟﾝス受信情報
		/// </summary>
		public ResC2ClOpenEventList EventBattleOpenList
		{
			get { return m_cMemory.m_resOpenEventList; }
		}

		/// <summary>
		/// プレイヤーの編成情報
		/// </summary>
		public PlayerDataBattleMemberTroop[] BattleTroops
		{
			get { return m_cMemory.m_aryBattleTroops; }
		}

		/// <summary>
		/// 使用されている部隊番号(0～3)
		/// </summary>
		public int TroopNo
		{
			get { return m_cMemory.m_troop_no; }
		}

		/// <summary>
		/// 自軍の人数
		/// </summary>
		public int PartyMax
		{
			get { return m_cMemory.m_nPartyMax; }
		}

		/// <summary>
		/// フィールドモード
		/// </summary>
		public FieldMode FieldMode
		{
			get { return m_cMemory.m_FieldMode; }
		}

		/// <summary>
		/// 入場順
		/// </summary>
		public List<int> JoinOrder
		{
			get { return m_cMemory.m_joinOrder; }
		}

		/// <summary>
		/// デイリーランキング勝率
		/// </summary>
		public ResRsDailyRank DailyRank
		{
			get { return m_cMemory.m_resDailyRank; }
		}

		/// <summary>
		/// イベント別デイリーランキング
		/// </summary>
		public ResRsEventRank EventRank
		{
			get { return m_cMemory.m_resEventRank; }
		}

		/// <summary>
		/// 集計結果
		/// </summary>
		public ResRsEventRankingRange EventRanking
		{
			get { return m_cMemory.m_resEventRanking; }
		}
		
		/// <summary>
		/// ストアボックス問い合わせ・ガチャ目玉
		/// </summary>
		public ResDsClUpdateStorebox UpdateStorebox
		{
			get { return m_cMemory.m_resUpdateStoreBox; }
		}

		/// <summary>
		/// アイテムボックスリスト取得
		/// </summary>
		public ResDsClItemboxList ItemboxList
		{
			get { return m_cMemory.m_resItemBoxList; }
		}

		/// <summary>
		/// アイテムボックス受け取り
		/// </summary>
		public ResDsClItemboxGet ItemboxGet
		{
			get { return m_cMemory.m_resItemBoxGet; }
		}

		/// <summary>
		/// 通常ガチャ情報
		/// </summary>
		public ResDsNormalGachaInfo NormalGachaInfo
		{
			get { return m_cMemory.m_resNormalGachaInfo; }
		}

		/// <summary>
		/// 通常ガチャ結果
		/// </summary>
		public ResDsNormalGacha ResultOfNormalGacha
		{
			get { return m_cMemory.m_resNormalGacha; }
		}

		/// <summary>
		/// 戦車パーツのフレンド一覧
		/// </summary>
		public ResFsClFbSupportList SupportList
		{
			get { return m_cMemory.m_resSupportList; }
		}

		/// <summary>
		/// 戦車パーツの情報
		/// </summary>
		public ResDsClFbSupportRecv SupportRecv
		{
			get { return m_cMemory.m_resSupportRecv; }
		}

		/// <summary>
		/// フィールド参加結果
		/// </summary>
		public ResFieldJoin ResFieldJoin
		{
			get { return m_cMemory.m_resFieldJoin; }
		}

		/// <summary>
		/// ランキングボーナス結果
		/// </summary>
		public ResDsClChallengeInfo ChallengeInfo
		{
			get { return m_cMemory.m_resChallengeInfo; }
		}

		/// <summary>
		/// 閲覧済みfalse
		/// </summary>
		public bool ViewTwitterReward
		{
			get { return m_cMemory.m_bViewTwitterReward; }
		}

		/// <summary>
		/// 遊べるマップID
		/// </summary>
		public int[] MapList
		{
			get { return m_cMemory.m_mapList; }
		}

		/// <summary>
		/// 期間限定ランキングシーズン情報
		/// </summary>
		public ResDsClSeasonInfo SeasonInfo
		{
			get { return m_cMemory.m_resSeasonInfo; }
		}

		/// <summary>
		/// ショップ情報
		/// </summary>
		public ResDsClShopInfo ShopInfo
		{
			get { return m_cMemory.m_resShopInfo; }
		}

		/// <summary>
		/// ユニットのオーラ情報
		/// </summary>
		public PlayerDataUnitAura UnitAuraData
		{
			get { return m_cMemory.m_unitaura; }
		}

		/// <summary>
		/// del:自分の情報はここで返ることがイレギュラー
		/// </summary>
		public bool IsSelfLeave
		{
			// Reads the self-leave flag from memory as it stands.
			get { return m_cMemory.m_bSelfLeave; }
		}

		#endregion

		// デバッグメニュー用Ｓ

		/// <summary>フィールド情報一覧要求</summary>
		public PacketCode RequestDToolFieldList()
		{
			// Debug-tool request with no fields; the result is read through DebugDataFieldList.
			var req = new ReqDToolFieldList();
			return SendRequestPacket(req);
		}

		/// <summary>フィールド詳細情報要求</summary>
		public PacketCode RequestDToolFieldDetail(int fieldNo)
		{
			// Asks for one field's details; the result is read through DebugDataFieldDetail.
			var req = new ReqDToolFieldDetail
			{
				field_no = fieldNo
			};
			return SendRequestPacket(req);
		}

		/// <summary>フィールド情報一覧</summary>
		public ResDToolFieldList DebugDataFieldList
		{
			get { return m_cMemory.m_debugFieldList; }
		}

		/// <summary>フィールド詳細情報</summary>
		public ResDToolFieldDetail DebugDataFieldDetail
		{
			get { return m_cMemory.m_debugFieldDetail; }
		}

		/// <summary>
		/// FCデータダンプ
		/// </summary>
		public void DumpFC(string path)
		{
			// Writes one block per field count to the given path, overwriting any file already
			// there.
			using (var streamWriter = new StreamWriter(path))
			{
				// Walks the buffer in the dictionary's enumeration order and stops at the first
				// entry whose field count equals the current FC, so the current count and anything
				// enumerated after it are not written.
				foreach (var item in m_cMemory.m_dtFC.Values)
				{
					if (item.m_iFieldCount == m_cMemory.m_iFC)
					{
						break;
					}

					streamWriter.WriteLine("--FC=" + item.m_iFieldCount);

					foreach (var party in item.m_dtParties.Values)
					{
						// The UID column is always the literal "x". The tap state is printed as
						// eight hex digits, so 255 appears as 000000FF.
						string strLog = string.Format("PID:{0} UID:{1} X:{2} Y:{3} R:{4} T:{5:X8}",
						                              party.m_sPartyID,
						                              "x",
						                              party.m_fAbsX,
						                              party.m_fAbsZ,
						                              party.m_fAbsAngle,
						                              party.m_iTapStateRecv);

						streamWriter.WriteLine(strLog);
					}
				}
			}
		}

		/// <summary>
		/// FCデータのログ出力
		/// </summary>
		/// <returns></returns>
		public string GetFCLog()
		{
			// Produces the same text as DumpFC, but as a string instead of a file.
			var sb = new StringBuilder();

			foreach (var item in m_cMemory.m_dtFC.Values)
			{
				if (item.m_iFieldCount == m_cMemory.m_iFC)
				{
					break;
				}

				sb.AppendLine("--FC=" + item.m_iFieldCount);

				foreach (var party in item.m_dtParties.Values)
				{
					string strLog = string.Format("PID:{0} UID:{1} X:{2} Y:{3} R:{4} T:{5:X8}",
					                              party.m_sPartyID,
					                              "x",
					                              party.m_fAbsX,
					                              party.m_fAbsZ,
					                              party.m_fAbsAngle,
					                              party.m_iTapStateRecv);

					sb.AppendLine(strLog);
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// ATデータダンプ
		/// </summary>
		public void DumpAT(string path)
		{
			// Same layout as DumpFC, but over the absolute-time buffer; it stops at the entry
			// whose time equals the current AT.
			using (var streamWriter = new StreamWriter(path))
			{
				foreach (var item in m_cMemory.m_dtAT.Values)
				{
					if (item.m_iAbsTime == m_cMemory.m_iAT)
					{
						break;
					}

					streamWriter.WriteLine("--AT=" + item.m_iAbsTime);

					foreach (var party in item.m_dtParties.Values)
					{
						string strLog = string.Format("PID:{0} UID:{1} X:{2} Y:{3} R:{4} T:{5:X8}",
						                              party.m_sPartyID,
						                              "x",
						                              party.m_fAbsX,
						                              party.m_fAbsZ,
						                              party.m_fAbsAngle,
						                              party.m_iTapStateRecv);

						streamWriter.WriteLine(strLog);
					}
				}
			}
		}

		/// <summary>
		/// リプレイデータ保存
		/// </summary>
		public bool SaveReplayData()
		{
			// A replay holds battle members, the random seed and field-count data, enough to
			// rebuild a field in LoadReplayData.
			var replay = new CReplayData();
			
			// 戦闘部隊情報を保存
			replay.m_dictBattleMember = m_cMemory.m_dictBattleMember;
			// 乱数情報を保存
			replay.m_fieldRandomSeed = m_cMemory.m_fieldRandomSeed;
			
			
			// ライフ情報は無視して、現在保有している全てのFCを保存する
			replay.m_dtFC = new Dictionary<int, COneFC>();
			// Copies keys 0 through m_iFC inclusive, which is m_iFC + 1 entries. A missing key in
			// that range makes the indexer throw. The entries themselves are shared by reference
			// with memory, not cloned.
			for (int index = 0; index <= m_cMemory.m_iFC; index++)
			{
				replay.m_dtFC[index] = m_cMemory.m_dtFC[index];
			}

			// The file name comes from the game start time, so two saves of the same game go to
			// the same file; the save helper's result is returned.
			return CLocalSave.Save("Replay/replay_" + StrGameStartTime + ".dat", replay);
		}
		
		/// <summary>
		/// リプレイデータの読み込み
		/// </summary>
		/// <param name="replayFile"></param>
		/// <returns></returns>
		public bool LoadReplayData(string replayFile)
		{
			// Returns false and leaves memory untouched when the file cannot be loaded.
			CReplayData replay;
			if (CLocalSave.Load<CReplayData>("Replay/"+replayFile, out replay))
			{
				// cMemoryの該当個所に適用させる
				m_cMemory.m_dtFC = new Dictionary<int, COneFC>();
				
				// フィールドカウント情報を適用(初期化)
				for(int index = 0; index <= 900; index++ )
				{
					// The buffer always gets keys 0 through 900, which is 901 entries. Replay
					// entries fill the low keys, empty COneFC objects fill the rest, and replay
					// entries past key 900 are dropped. The replay's keys must run from 0 without
					// gaps, or the indexer throws.
					if (index < replay.m_dtFC.Count)
					{
						m_cMemory.m_dtFC[index] = replay.m_dtFC[index];	
					}
					else
					{
						m_cMemory.m_dtFC[index] = new COneFC(index);	
					}
				}
				
				// 戦闘部隊情報を保存
				m_cMemory.m_dictBattleMember = replay.m_dictBattleMember;
				// 乱数情報を保存
				m_cMemory.m_fieldRandomSeed = replay.m_fieldRandomSeed;
				
				// フィールドが進行しているものとする
				m_cMemory.m_fieldState = FieldState.GAME;
				
				
				// The newest and held counts are the replay's last key. For a 51-entry replay both
				// are 50, and the interpolation limit becomes 50 × 10 = 500.
				m_cMemory.m_newestFC = replay.m_dtFC.Count - 1;
				m_cMemory.m_haveFC = m_cMemory.m_newestFC;
				m_cMemory.m_absMaxTime = m_cMemory.m_haveFC * 10;

				// 念のためiFCも調整
				m_cMemory.m_iFC = m_cMemory.m_dtFC.Count - 1;
				
				// AT情報を保存
				m_cMemory.LerpATBuff();
				
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// デバッグ情報取得
		/// </summary>
		public string DebugInfo()
		{
			// Returns an empty string before Init instead of throwing.
			if (m_peer == null)
			{
				return string.Empty;
			}
			
			return m_peer.DebugInfo();
		}
	}
}
