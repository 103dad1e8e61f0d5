/*
 * Runs client-side network and debug flows as Unity coroutines on this partial class: writing and
 * uploading debug logs, driving the fast-forward loading screen, and the login sequence that moves
 * from the control-center server to the player data server. Every coroutine brackets its work with
 * WaitCoroutinePush and WaitCoroutinePop. Each one waits on a child coroutine by starting it with
 * StartFixedCoroutine and yielding a fixed update until IsWaitCoroutine turns false. Between them
 * sit small request helpers, each returning a Listener call's PacketCode, and callbacks that copy
 * Listener results into fields or UI panels. Errors from CoSendRequest reach the login flow
 * through a captured callback variable.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Ord;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Component;
using Ord.Client;
using Ord.Client.Battle;
using Ord.Client.Network;
using Ord.Client.PlayerData;
using Ord.Client.Render;
using Ord.Client.Render.UI.SystemPanel;
using System.Linq;

namespace Ord.Client.Menu
{
	public partial class CCLConnect : CWrapBehaviour
	{
		/// <summary>
		/// Holds one of two shapes: a request function with an optional callback, or a coroutine
		/// with an error-break flag. Each constructor fills only its own pair and leaves the other
		/// fields at null or false.
		/// </summary>
		private class RequestAction
		{
				public Func<PacketCode> func = null;
				public IEnumerator coroutine = null;
				public Action callback = null;
				public bool bErrorBreak = false;

				public RequestAction (Func<PacketCode> func, Action callback = null)
				{
						this.func = func;
						this.callback = callback;
				}

				public RequestAction (IEnumerator coroutine, bool bErrorBreak = false)
				{
						this.coroutine = coroutine;
						this.bErrorBreak = bErrorBreak;
				}
		}

		#region REQUESTER

		#region WRAP REQUEST

		/// <summary>
		/// Works by platform. On Windows and Android each enabled log is written to a file and
		/// then, if UploadLog is set, uploaded file by file. On web players no files are written;
		/// the log text is gathered in memory and sent with UploadString. On any other platform
		/// nothing happens between push and pop.
		/// </summary>
		public IEnumerator Co_LogOutputAndUpload ()
		{
			uint uiCoHandler = WaitCoroutinePush ();

			// ---------------
			// Device
			// ---------------

			// PC (Editor) or Android
			if (Application.platform == RuntimePlatform.WindowsEditor ||
			    Application.platform == RuntimePlatform.WindowsPlayer ||
			    Application.platform == RuntimePlatform.Android) {
				// All five names end with the suffix from Listener.GetGameLogSuffix, so the files
				// written in one run share the same ending.
				string dumpfcPath = "DUMPFC" + Listener.GetGameLogSuffix () + ".txt";
				string gamelogPath = "GAMELOG" + Listener.GetGameLogSuffix () + ".txt";
				string packet_log_filename = "PACKETLOG" + Listener.GetGameLogSuffix () + ".txt";
				string packet_errlog_filename = "PACKETERR" + Listener.GetGameLogSuffix () + ".txt";
				string dumpatPath = "DUMPAT" + Listener.GetGameLogSuffix () + ".txt";
				if (Application.platform == RuntimePlatform.Android) {
					// Only on Android are the names moved under a logs folder in
					// persistentDataPath, created when absent. On Windows they stay relative
					// paths, resolved against the process working directory.
					string dir = Application.persistentDataPath + "/logs";
					if (!Directory.Exists (dir)) {
						Directory.CreateDirectory (dir);
					}
					dumpfcPath = dir + "/" + dumpfcPath;
					dumpatPath = dir + "/" + dumpatPath;
					gamelogPath = dir + "/" + gamelogPath;
					packet_errlog_filename = dir + "/" + packet_errlog_filename;
					packet_log_filename = dir + "/" + packet_log_filename;
				}
				if (CDebugParam.Instance.WriteFCLog) {
					Listener.DumpFC (dumpfcPath);
				}
				if (CDebugParam.Instance.WriteATLog) {
					Listener.DumpAT (dumpatPath);
				}
				if (CDebugParam.Instance.WritePacketLog) {
					PacketLog.Dump (packet_log_filename, packet_errlog_filename);
				}
				if (CDebugParam.Instance.SaveReplay) {
					Listener.SaveReplayData ();
				}
				// The game log is written whatever the flags, yet below it is uploaded only when
				// WriteGameLog is set.
				CMapMan.WriteLog (gamelogPath);

				// Uploads run strictly one after another, each waited on before the next starts.
				// Android posts to its own endpoint. Each upload is gated by the same flag as its
				// file write.
				if (CDebugParam.Instance.UploadLog) {
					string uploadUrl = "http://203.0.113.10:8080/ordwars/upload.php";
					if (Application.platform == RuntimePlatform.Android) {
						uploadUrl = "http://203.0.113.20:30300/ordwars/upload.aspx";
					}

					CFileUpload cFU = new CFileUpload ();
					if (CDebugParam.Instance.WriteFCLog) {
						uint uiCoWait = StartFixedCoroutine (cFU.Upload (uploadUrl, dumpfcPath));
						while (IsWaitCoroutine (uiCoWait)) {
							yield return new WaitForFixedUpdate ();
						}
					}
					if (CDebugParam.Instance.WriteGameLog) {
						uint uiCoWait = StartFixedCoroutine (cFU.Upload (uploadUrl, gamelogPath));
						while (IsWaitCoroutine (uiCoWait)) {
							yield return new WaitForFixedUpdate ();
						}
					}
					if (CDebugParam.Instance.WritePacketLog) {
						// The packet log and the packet error log are both uploaded, in that
						// order, under the single WritePacketLog flag.
						uint uiCoWaitLog = StartFixedCoroutine (cFU.Upload (uploadUrl, packet_log_filename));
						while (IsWaitCoroutine (uiCoWaitLog)) {
							yield return new WaitForFixedUpdate ();
						}
						uint uiCoWaitErr = StartFixedCoroutine (cFU.Upload (uploadUrl, packet_errlog_filename));
						while (IsWaitCoroutine (uiCoWaitErr)) {
							yield return new WaitForFixedUpdate ();
						}
					}
				}
			} else
			// WebPlayer
			if (Application.platform == RuntimePlatform.WindowsWebPlayer ||
					Application.platform == RuntimePlatform.OSXWebPlayer) {
				string dumpfcPath = "DUMPFC" + Listener.GetGameLogSuffix () + ".txt";
				string gamelogPath = "GAMELOG" + Listener.GetGameLogSuffix () + ".txt";
				// Both strings stay empty when their flag is off, but each is uploaded only under
				// that same flag. The file names serve only as upload names here.
				string data_fc = string.Empty;
				string data_gamelog = string.Empty;
				if (CDebugParam.Instance.WriteFCLog) {
					data_fc = Listener.GetFCLog ();
				}
				if (CDebugParam.Instance.WriteGameLog) {
					data_gamelog = CMapMan.GetGameLog ();
				}
				if (CDebugParam.Instance.UploadLog) {
					string uploadUrl = "http://203.0.113.10:8080/ordwars/upload.php";

					CFileUpload cFU = new CFileUpload ();
					if (CDebugParam.Instance.WriteFCLog) {
						uint uiCoWait = StartFixedCoroutine (cFU.UploadString (uploadUrl, dumpfcPath, data_fc));
						while (IsWaitCoroutine (uiCoWait)) {
							yield return new WaitForFixedUpdate ();
						}
					}
					if (CDebugParam.Instance.WriteGameLog) {
						uint uiCoWait = StartFixedCoroutine (cFU.UploadString (uploadUrl, gamelogPath, data_gamelog));
						while (IsWaitCoroutine (uiCoWait)) {
							yield return new WaitForFixedUpdate ();
						}
					}
				}
			}

			// No branch exits early, so the handle pushed at the start is always popped here.
			WaitCoroutinePop (uiCoHandler);
		}

		/// <summary>
		/// Shows the loading screen and hides the portal, the gimmick rendering and the map mesh.
		/// Input stays blocked while, on each fixed update, it samples FastForwardingProgress for
		/// as long as s_bFastForwarding is true. The loop ends when that flag clears, when the game
		/// ends, or when progress stalls.
		/// </summary>
		public IEnumerator CoFastForwarding ()
		{
			uint uiCoHandler = WaitCoroutinePush ();
			// Input stays blocked until the last lines of the method. The stall and game-end exits
			// leave the loop with break, so they too reach the line that re-enables input.
			s_bInputSafety = false;

			CLoadingScreen.Instance.SetUpdateScreen (true);
			CLoadingScreen.Instance.SetProgressBarState (0, "0.0％");
			CMenuMan.Instance.SetMapMesh ( false );
			// Reads the display models of both portals, so both West and East portals must exist
			// when fast-forwarding starts.
			CRenderManager.InitPortalData (CObjPortal.GetPortal (eTEAMID.WEST_TEAM).GetDisplayModel (),
										   CObjPortal.GetPortal (eTEAMID.EAST_TEAM).GetDisplayModel ());
			CRenderSetting.Instance.CC_NoPortalRender (true);
			CRenderSetting.Instance.CC_NoGimmickRender (true);

			ConsoleInput.AddText ("FastForwarding Start.");
			System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch ();
			sw.Start ();

			int iForward = 0;
			float fNowProgress = 0;
			float fLastProgress = 0;
			int iStopProgress = 0;
			bool bStopProgress = false;

			while (s_bFastForwarding) {
				if (m_bInGame == false) {
					ConsoleInput.AddText ("GameEnd in FastForwarding.");
					break;
				}

				fLastProgress = fNowProgress;
				fNowProgress = FastForwardingProgress ();

				// 進捗が停止した場合
				if (CMath.IsInfiniteZero (fLastProgress - fNowProgress)) {
					iStopProgress++;
					if (iStopProgress > 150 && CDebugParam.Instance.NoRapidTimeOut == false) {
						ConsoleInput.AddText ("ProgressBar TimeOut in FastForwarding. iStoProgress=" + iStopProgress);
						ErrorReport (eERROR_CATEGORY.ERROR_WORLD_BATTLE, eERROR_ISSUE_B.FASTFORWARD, eERROR_PROCESS_B.RESTART);
						// Flags a network error and sets bStopProgress. That skips the result
						// screen, the map mesh restore and the wait for team membership below.
						s_bRecvNetworkError = true;
						bStopProgress = true;
						break;
					}
				} else {
					iStopProgress = 0;
				}

				// The label shows one decimal of the percentage; for example, progress 0.4567
				// gives "45.7％".
				CLoadingScreen.Instance.SetProgressBarState (fNowProgress, string.Format ("{0:0.0}％", fNowProgress * 100.0f));
				iForward++;

				yield return new WaitForFixedUpdate ();
			}

			ConsoleInput.AddText ("CoFastForwarding 1");

			// The result screen is skipped if the game ended, a forced end was flagged, or
			// progress stalled.
			if (m_bInGame == false || IsForceEnd() || bStopProgress) {
				CSect_BattleResultBase.isSkipResult = true;
				ConsoleInput.AddText ("CoFastForwarding isSkipResult true");
			}

			sw.Stop ();
			ConsoleInput.AddText (string.Format ("FastForwarding End. LerpTime {0:0.00} sec", sw.ElapsedMilliseconds / 1000.0f));

			// リプレイ矛盾
			if ( IsForceEnd() == false && bStopProgress==false )
			{
				// Only on normal completion: it records a count through AddPlayerData, waits 30
				// fixed updates, and then shows the map mesh hidden at the start.
				CMapMan.Instance.AddPlayerData ( eREFER_CATEGORY.COUNT_ALL_SUM , 42 , 1 );
				for( int i=0;i<30;++i ){
					yield return new WaitForFixedUpdate();
				}
				CMenuMan.Instance.SetMapMesh ( true );
			}


			// MyTeamの場合はポータル位置にカメラを戻す
			while (true) {
				if (Listener.JoinTeamID == eTEAMID.WEST_TEAM || Listener.JoinTeamID == eTEAMID.EAST_TEAM ||
					m_bInGame == false || IsForceEnd () || bStopProgress ) {
					break;
				}

				yield return new WaitForFixedUpdate ();
			}

			if (Listener.JoinTeamID == eTEAMID.WEST_TEAM || Listener.JoinTeamID == eTEAMID.EAST_TEAM) {
				// For a team member, the camera is set to its own portal's centre, converted from
				// Vector3d to a float vector. It then waits 30 fixed updates before the loading
				// screen is hidden.
				CMenuMan.Instance.ViewController.SetCameraCv (Vector3d.ToF( CObjPortal.GetPortal (Listener.JoinTeamID).CenterPos () ));
				for (int i = 0; i < 30; ++i) {
					yield return new WaitForFixedUpdate ();
				}
			}

			CLoadingScreen.Instance.SetUpdateScreen (false);

			// ローディング解除後、アニメ安定待ち
			if (Listener.JoinTeamID == eTEAMID.WEST_TEAM || Listener.JoinTeamID == eTEAMID.EAST_TEAM) {
				// Team members get 10 more fixed updates after the loading screen goes away before
				// input is unblocked.
				for (int i = 0; i < 10; ++i) {
					yield return new WaitForFixedUpdate ();
				}
			}

			s_bInputSafety = true;
			ConsoleInput.AddText ("CoFastForwarding END");
			WaitCoroutinePop (uiCoHandler);

		}

		#endregion WRAP REQUEST

		#region WRAP GROUP CONTROL

		//----------------------------------------------------------------------
		private static PacketCode Request_PlayerData ()
		{
			// Each Request_ helper makes one Listener or Listener2 request and returns its
			// PacketCode. This gives the Func<PacketCode> shape that CoSendRequest and the first
			// RequestAction constructor take.
			return Listener.RequestPlayerData ();
		}
		//----------------------------------------------------------------------
		private static void CB_Requested_PlayerData ()
		{
			// トループ情報を表示
			string strTroopInfo = "SelectedTroop=" + Listener.TroopsData.TroopsNo + "\n";
			// For each troop slot it appends the slot number from aryTroopsNo, when that array
			// exists, then each unit ID followed by a comma. For example, TroopsNo 2 with one slot
			// numbered 3 holding units 10 and 11 gives "SelectedTroop=2\nNo.3 update! 10, 11,".
			// When present, aryTroopsNo needs at least as many entries as aryTroopsUnitID.
			for (int i = 0; i < Listener.TroopsData.aryTroopsUnitID.Length; i++) {
				if (Listener.TroopsData.aryTroopsNo != null) {
					byte bTroopIdx = Listener.TroopsData.aryTroopsNo [i];
					strTroopInfo += "No." + bTroopIdx + " update!";
				}
				for (int j = 0; j < Listener.TroopsData.aryTroopsUnitID [i].Length; j++) {
					strTroopInfo += " " + Listener.TroopsData.aryTroopsUnitID [i] [j] + ",";
				}
			}
			ConsoleInput.AddText ("Read Troops:" + strTroopInfo);
		}
		//----------------------------------------------------------------------

		private void doCB_Requested_CollectionData ()
		{
			// The packet is parsed into a fresh CCollectionData and only its UnitCollection is
			// kept. The emotion and nickname callbacks below follow the same pattern, replacing
			// their field on every call.
			CCollectionData collectionData = new CCollectionData ();
			collectionData.SetPacket (Listener.CollectionData);
			m_FaceIconData = collectionData.UnitCollection;

		}

		//----------------------------------------------------------------------
		private void doCB_Requested_EmotionData ()
		{
			CEmotionData emotionData = new CEmotionData ();
			emotionData.SetPacket (Listener.EmotionData);
			m_EmotionData = emotionData.EmotionList;

		}

		//----------------------------------------------------------------------
		private void doCB_Requested_NickNameData ()
		{
			CNickNameData nicknameData = new CNickNameData ();
			nicknameData.SetPacket (Listener.NickNameData);
			m_NickNameData = nicknameData.NickNameList;

		}

		// コレクションの異名リクエスト失敗
		private void doCB_FailedUnitNickName_Request (eERROR_CATEGORY cate, eERROR_ISSUE_B issue)
		{
			// The nickname request and send failure handlers do the same thing: tell the
			// AnotherName panel the connection failed, then show the home-town error.
			CMenuMan.Instance.GetGUIParts("MenuPanel/AnotherName").GetComponent<CCollectionAnotherName>().OnConnectFailed();
			ErrorDisplay_HomeTown (cate, issue);
		}

		// コレクション異名設定失敗
		private void doCB_FailedUnitNickName_SendRequest (eERROR_CATEGORY cate, eERROR_ISSUE_B issue)
		{
			CMenuMan.Instance.GetGUIParts("MenuPanel/AnotherName").GetComponent<CCollectionAnotherName>().OnConnectFailed();
			ErrorDisplay_HomeTown (cate, issue);
		}

		//----------------------------------------------------------------------
		private static void CB_Mintenance ()
		{
		}

		//----------------------------------------------------------------------

		#region TakeMaterialResult
		//----------------------------------------------------------------------
		private void doCB_Requested_TakeMaterial ()
		{
			// The field takes the result as Listener holds it at the moment the callback runs; the
			// season-info callback does the same with SeasonInfo.
			m_ResultOfTakeMaterial = Listener.ResultOfTakeMaterial;

		}

		//----------------------------------------------------------------------
		private void doCB_Requested_SeasonInfo ()
		{
			m_ResultOfSeasonInfo = Listener.SeasonInfo;

		}

		#endregion TakeMaterialResult
		//----------------------------------------------------------------------
		private static PacketCode Request_EventRank ()
		{
			// The event IDs are built from Listener.EventBattleOpenList at call time, so that list
			// must already be filled.
			return Listener.RequestEventRank ( new CEventBattleData(Listener.EventBattleOpenList).EventIDs );
		}

		private static PacketCode Request_ItemBoxList ()
		{
			return Listener.RequestItemboxList (0);
		}

		private static PacketCode Request_ChalangeInfo ()
		{
			return Listener.RequestChallengeInfo ();
		}

		private static PacketCode Request_RivalAddList ()
		{
			// The three rival list requests differ only in the status: FOLLOW, FOLLOWER or BLACK.
			return Listener.RequestRivalList ( eRivalStatus.FOLLOW, 0);
		}

		private static PacketCode Request_RivalFollowList ()
		{
			return Listener.RequestRivalList(eRivalStatus.FOLLOWER, 0);
		}

		private static PacketCode Request_RivalBlockList ()
		{
			return Listener.RequestRivalList(eRivalStatus.BLACK, 0);
		}


		private static void cbRequested_RivalFollow()
		{
			// After a follow succeeds, the player page is marked as followed and two follow
			// counters each go up by one. The cancel callback below reverses this with -1. Each
			// panel is looked up by path on every call.
			CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().bFollow = true;
			CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().AddFollowNum(1);
			CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().AddFollowNum(1);
		}

		private static void cbRequested_RivalFollowCancel()
		{
			CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().bFollow = false;
			CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().AddFollowNum(-1);
			CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().AddFollowNum(-1);
		}

		//----------------------------------------------------------------------
		private void doCB_Requested_NormalGashaInfo ()
		{
			// On success the gacha info is stored and the prize panel is told true. Both failure
			// handlers clear the field and tell the panel false before showing the error, so the
			// field keeps nothing from an earlier request.
			m_NormalGachaInfo = Listener.NormalGachaInfo;
			CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(true);
		}

		private void doCB_FailedNormalGashaInfo_Request (eERROR_CATEGORY cate, eERROR_ISSUE_B issue)
		{
			m_NormalGachaInfo = null;
			CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(false);
			ErrorDisplay_HomeTown (cate, issue);
		}

		private void doCB_FailedNormalGashaInfo_SendRequest (eERROR_CATEGORY cate, eERROR_ISSUE_B issue)
		{
			m_NormalGachaInfo = null;
			CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(false);
			ErrorDisplay_HomeTown (cate, issue);
		}

		private static PacketCode Request_NormalGachaInfo(){
			return Listener.RequestNormalGachaInfo();
		}

		//----------------------------------------------------------------------
		// マイページ情報の返却CB
		//----------------------------------------------------------------------
		private static void cbRequested_MyPageInfo()
		{
			// Sets the simple-open wait flag and activates the player page. Only after that does
			// it build a CRivalDetail from Listener.RivalDetail and store it in the static
			// s_rivalData.
			CHomeTown_PlayerPage.s_bWaitSimpleOpen = true;
			CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").SetActive (true);

			CRivalDetail detail = new CRivalDetail ();
			detail.SetPacket ( CCLConnect.Listener.RivalDetail );
            CHomeTown_PlayerPage.s_rivalData = detail;
		}
		//----------------------------------------------------------------------
		private static void cbRequested_MySearch()
		{
			// An OK result hands the found user ID to the search panel's Success; any other result
			// is passed on unchanged to Failed.
			if( Listener.RivalResult == eRESULT_RIVAL.OK )
			{
				Debug.Log ("SEARCH:"+"UID="+Listener.SearchUserID);
				CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Success(Listener.SearchUserID);
			}
			else
			{
				Debug.Log("SEARCH: "+Listener.RivalResult);
				CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Failed(Listener.RivalResult);
			}
		}

		private static PacketCode Request_LobiReward () {
			return Listener2.RequestLobiReward ();
		}

		/// <summary>
		/// Both reward failure handlers only show the home-town error; they change no state.
		/// </summary>
		private void doCB_FailedReward_Request (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) {
			ErrorDisplay_HomeTown (cate, issue);
		}

		private void doCB_FailedReward_SendRequest (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) {
			ErrorDisplay_HomeTown (cate, issue);
		}

		private static PacketCode Request_TwitterReward () {
			return Listener2.RequestTwitterReward ();
		}

		#endregion WRAP GROUP CONTROL

		#endregion REQUESTER

	}



	public partial class CCLConnect : CWrapBehaviour
	{
		#region CONNECT LOGIN

		/// <summary>
		/// Logs in in stages: connect to the control center, send the login, disconnect, connect to
		/// the player data server and request player data with retries. For existing accounts it
		/// then fetches score, achievements and sometimes the storebox, and finally updates
		/// tutorial progress. Outcomes are left in m_bConnectError and m_eErrorIssue. IsOnline is
		/// true only while this runs.
		/// </summary>
		public IEnumerator CoConnectStartProcess (string garnorex_id, int region, string fb_id, string invite_id, string invite_fbid)
		{
			uint uiCoHandler = WaitCoroutinePush ();
			IsOnline = true;
			Listener.SetOnline ( true );

			eERROR_ISSUE_B eei = eERROR_ISSUE_B.NONE;
			m_bConnectError = false;
			// Every CoSendRequest below reports its issue through this lambda into eei. A check
			// reads NONE only if the request reported no issue. Only the player-data retry loop
			// resets eei first; the later requests run only after success, so eei is already NONE
			// then.
			Action<eERROR_ISSUE_B> Callback_FromServer = (ei) => { 
				eei = ei; 
			}

			;
			bool bLoginSucceeded = false;

			int nIndex = 0 ;
			string address = ControlCenter_IPAddr_PortNo;
			// Splits "host:port" at the first colon; for example, "host:7000" gives domain "host"
			// and port "7000". The string must contain a colon, because IndexOf returns -1
			// otherwise and Remove throws. The port must also parse as an int.
			nIndex = ControlCenter_IPAddr_PortNo.IndexOf(":");
			string domain = ControlCenter_IPAddr_PortNo.Remove( nIndex );
			string port = ControlCenter_IPAddr_PortNo.Remove(0, nIndex+1);
			Security.PrefetchSocketPolicy(domain, int.Parse(port) );
			ConsoleInput.AddText("controlCenter = "+ ControlCenter_IPAddr_PortNo);
			uint uiCo = StartFixedCoroutine (CoConnectServer (ControlCenter_IPAddr_PortNo, m_sControlCenter_ServiceName));
			while (IsWaitCoroutine (uiCo)) {
				yield return new WaitForFixedUpdate ();
			}
			// If the first connect fails, nothing else is attempted, bLoginSucceeded stays false,
			// and only the error flag is set.
			if (Listener.Connected == false) {
				ConsoleInput.AddText ("Connect Failed!" + ControlCenter_IPAddr_PortNo);
				m_bConnectError = true;
			} else {
				// The account is stored before the login result is known, so it is set even when
				// the login fails.
				m_sAccount = garnorex_id;
				Func<PacketCode> cbRequest = () => {
					return Listener.RequestC2Login (garnorex_id, region , fb_id , invite_id , invite_fbid );
				};

				uint uiCo2 = StartFixedCoroutine (CoSendRequest (cbRequest, Callback_FromServer));
				while (IsWaitCoroutine (uiCo2)) {
					yield return new WaitForFixedUpdate ();
				}
				// A login error records the issue and disconnects. On success it disconnects from
				// the control center and connects to whatever address
				// Listener.PlayerDataServerAddress now holds.
				if (eei != eERROR_ISSUE_B.NONE) {
					m_bConnectError = true;
					m_eErrorIssue = eei;
					Debug.Log ("issue = " + eei);
					uint uiCo3 = StartFixedCoroutine (CoDisconnectServer ());
					while (IsWaitCoroutine (uiCo3)) {
						yield return new WaitForFixedUpdate ();
					}
				} else {

					ConsoleInput.AddText ("Disconnecting from Ord.ControlCenter...");
					uint uiCo4 = StartFixedCoroutine (CoDisconnectServer ());
					while (IsWaitCoroutine (uiCo4)) {
						yield return new WaitForFixedUpdate ();
					}
					ConsoleInput.AddText ("Connecting to Ord.PlayerDataServer...");

					uint uiCo5 = StartFixedCoroutine (CoConnectServer ( Listener.PlayerDataServerAddress , m_sPlayerDataServer_ServiceName));
					while (IsWaitCoroutine (uiCo5)) {
						yield return new WaitForFixedUpdate ();
					}

					if (Listener.Connected == false) {
						ConsoleInput.AddText ("Connect Failed!");
						m_bConnectError = true;
					} else {
						int errCnt = 0;
						// Waits 1 second before each attempt, and 4 more after each failure. The
						// 15th failure in a row keeps the last issue, disconnects and gives up. So
						// at most 15 attempts are made, with 15×1 + 14×4 = 71 seconds of waiting
						// plus request time.
						while (true) {
							yield return new WaitForSeconds (1.0f);

							eei = eERROR_ISSUE_B.NONE;
							uint uiCo7 = StartFixedCoroutine (CoSendRequest (Listener.RequestPlayerData, Callback_FromServer));
							while (IsWaitCoroutine (uiCo7)) {
								yield return new WaitForFixedUpdate ();
							}

							if (eei != eERROR_ISSUE_B.NONE) {
								errCnt++;
								if (errCnt >= 15) {
									m_eErrorIssue = eei;
									m_bConnectError = true;
									uint uiCo8 = StartFixedCoroutine (CoDisconnectServer ());
									while (IsWaitCoroutine (uiCo8)) {
										yield return new WaitForFixedUpdate ();
									}
									break;
								} else {
									yield return new WaitForSeconds (4.0f);
								}
							} else {
								bLoginSucceeded = true;
								break;
							}
						}
					}
				}
			}

			// Only for existing accounts: score, then achievements, then possibly storebox, each
			// only if the previous step reported no issue. Any failure records the issue, sets the
			// error, clears bLoginSucceeded and disconnects. Successful results are copied with
			// SetPacket.
			if (bLoginSucceeded && Listener.IsNewAccount == false) {
				//------------
				uint uiCo10 = StartFixedCoroutine (CoSendRequest (Listener.RequestScore, Callback_FromServer));
				while (IsWaitCoroutine (uiCo10)) {
					yield return new WaitForFixedUpdate ();
				}
				if (eei != eERROR_ISSUE_B.NONE) {
					m_eErrorIssue = eei;
					m_bConnectError = true;
					bLoginSucceeded = false;
					uint uiCo11 = StartFixedCoroutine (CoDisconnectServer ());
					while (IsWaitCoroutine (uiCo11)) {
						yield return new WaitForFixedUpdate ();
					}
				} else {
					m_cScoreData.SetPacket (CCLConnect.Listener.ScoreData);
					//------------
					uint uiCo12 = StartFixedCoroutine (CoSendRequest (CCLConnect.Listener.RequestAchievement, Callback_FromServer));
					while (IsWaitCoroutine (uiCo12)) {
						yield return new WaitForFixedUpdate ();
					}
					if (eei != eERROR_ISSUE_B.NONE) {
						m_eErrorIssue = eei;
						m_bConnectError = true;
						bLoginSucceeded = false;
						uint uiCo13 = StartFixedCoroutine (CoDisconnectServer ());
						while (IsWaitCoroutine (uiCo13)) {
							yield return new WaitForFixedUpdate ();
						}
					} else {
						m_cAchievementData.SetPacket (CCLConnect.Listener.AchievementData);
						//------------
						if ((CStartUp.Instance != null && (CStartUp.Instance.m_bFaceBookLogin || CGarnorexIDAuthentication.Instance.m_cAuth.authFrom != com.garnorex.auth.AuthenticationFrom.Mobile))) {
							uint uiCo14 = StartFixedCoroutine (CoSendRequest (() => CCLConnect.Listener.RequestUpdateStorebox (), Callback_FromServer));
							while (IsWaitCoroutine (uiCo14)) {
								yield return new WaitForFixedUpdate ();
							}
							if (eei != eERROR_ISSUE_B.NONE) {
								m_eErrorIssue = eei;
								m_bConnectError = true;
								bLoginSucceeded = false;
								uint uiCo15 = StartFixedCoroutine (CoDisconnectServer ());
								while (IsWaitCoroutine (uiCo15)) {
									yield return new WaitForFixedUpdate ();
								}
							}
						}
					}
				}
			}

			if (bLoginSucceeded) {
				// Tutorial
				m_iTutorialState = CCLConnect.Listener.PlayerData.st_tutorial_complete.Value;
				uint uiCo16 = StartFixedCoroutine (CoTutorialProgressUpdate (1));
				while (IsWaitCoroutine (uiCo16)) {
					yield return new WaitForFixedUpdate ();
				}

				if (m_bConnectError == false) {
					ConsoleInput.AddText ("Disconnecting from Ord.PlayerDataServer...");
					uint uiCo17 = StartFixedCoroutine (CoDisconnectServer ());
					while (IsWaitCoroutine (uiCo17)) {
						yield return new WaitForFixedUpdate ();
					}
				}
			}

			// Every path reaches these two lines, so the handle is popped and IsOnline cleared
			// however the login ended.
			WaitCoroutinePop (uiCoHandler);
			IsOnline = false;
		}
		#endregion CONNECT LOGIN
	}
}
