/*
 * Drives the client's network sequences for event battles and matchmaking. Short public helpers
 * start connect-and-request coroutines for event lists, rankings, item box and challenge info. Two
 * long coroutines move the client from one server to the next until it is logged in to the game
 * server. Each stage in those coroutines is started as a fixed coroutine with a handle, and the
 * caller polls IsWaitCoroutine every fixed update, so the stages run strictly one after another.
 * State is shared through the static CCLConnect.Listener (connection flags, received events,
 * results) and through instance flags that public methods set and the group coroutine polls.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Client.Network;
using Ord.Client.PlayerData;
using Ord.Common;

namespace Ord.Client.Menu
{
	public partial class CCLConnect : CWrapBehaviour
	{
        /// <summary>
        /// Builds two connect-and-request sequences and hands them to CoMultiConnectAndRequest: the
        /// event battle open list from the player data server, then an event rank request to the
        /// ranking server. Both report failures through ErrorDisplay_HomeTown under
        /// ERROR_HOME_TOWN.
        /// </summary>
        public void ConnectEventBattle()
        {
            base.StartCoroutine(this.CoMultiConnectAndRequest(new IEnumerator[]
            {
                this.CoConnectAndRequest0(CCLConnect.Listener, null, CCLConnect.Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, eERROR_CATEGORY.ERROR_HOME_TOWN, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new CCLConnect.RequestAction[]
                {
                    new CCLConnect.RequestAction(new Func<PacketCode>(CCLConnect.Listener.RequestEventBattleOpenList), null)
                }),
                this.CoConnectAndRequest0(CCLConnect.Listener, null, CCLConnect.Listener.RankingServerAddress, CCLConnect.Listener.RankingServerName, null, eERROR_CATEGORY.ERROR_HOME_TOWN, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new CCLConnect.RequestAction[]
                {
                    new CCLConnect.RequestAction(() => CCLConnect.Listener.RequestEventRank(new CEventBattleData(CCLConnect.Listener.EventBattleOpenList).EventIDs), null)
                })
            }));
        }

        /// <summary>
        /// Connects to the ranking server and requests the ranking range for event_no. The lambda
        /// captures event_no, so the value passed here is the one sent.
        /// </summary>
        public void ConnectEventBattleRanking(int event_no)
        {
            base.StartCoroutine(this.CoConnectAndRequest(CCLConnect.Listener.RankingServerAddress, CCLConnect.Listener.RankingServerName, null, eERROR_CATEGORY.ERROR_HOME_TOWN, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new CCLConnect.RequestAction[]
                {
                    new CCLConnect.RequestAction(() => CCLConnect.Listener.RequestEventRankingRange(event_no), null)
                }));
        }

        /// <summary>
        /// Uses one player data server connection for two requests, given in this order: the item
        /// box get for arySubject, then the item box list with argument 0.
        /// </summary>
        public void ConnecItemboxGet(int[] arySubject)
        {
            base.StartCoroutine(this.CoConnectAndRequest(CCLConnect.Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, eERROR_CATEGORY.ERROR_HOME_TOWN, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new CCLConnect.RequestAction[]
                {
                    new CCLConnect.RequestAction(() => CCLConnect.Listener.RequestItemboxGet(arySubject), null),
                    new CCLConnect.RequestAction(() => CCLConnect.Listener.RequestItemboxList(0), null)
                }));
        }

        /// <summary>
        /// Connects to the player data server and sends a single challenge-info request, with
        /// errors reported through ErrorDisplay_HomeTown.
        /// </summary>
        public void ConnectUpdateChallengeInfo()
        {
            base.StartCoroutine(this.CoConnectAndRequest(CCLConnect.Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, eERROR_CATEGORY.ERROR_HOME_TOWN, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(ErrorDisplay_HomeTown), new CCLConnect.RequestAction[]
                {
                    new CCLConnect.RequestAction(() => CCLConnect.Listener.RequestChallengeInfo(), null)
                }));
        }

        /// <summary>
        /// Only clears m_bInGame. No connection is closed here.
        /// </summary>
        public void EndGameField()
        {
            this.m_bInGame = false;
        }

        /// <summary>
        /// Requests a connection and polls every fixed update until the listener reports Connected
        /// or Disconnected. There is no timeout, so the loop runs for as long as neither flag is
        /// set. The handle is popped on both outcomes, so callers waiting on it resume either way
        /// and must check listener.Connected themselves, as both entry coroutines do.
        /// </summary>
        private IEnumerator CoConnectServer(string address, string name, ICLListener listener = null)
		{
			// The handle from WaitCoroutinePush is what the caller's IsWaitCoroutine polling waits
			// on. The matching WaitCoroutinePop below is what releases that caller.
			uint uiCoHandler = this.WaitCoroutinePush();
			if (listener == null) {
				listener = CCLConnect.Listener;
			}
			// A null listener falls back to the shared CCLConnect.Listener. This is the case for
			// every call in this file.
			listener.RequestConnect(address, name);
			CLogMan.Log(string.Format("CONNECTING.. {0} - {1}", address, name));
			bool bDisconnected = false;
			while (!listener.Connected) {
				if (listener.Disconnected) {
					ConsoleInput.AddText(string.Format("DISCONNECTED! {0} - {1}", address, name));
					bDisconnected = true;
					break;
				}
				yield return new WaitForFixedUpdate();
			}
			if (!bDisconnected) {
				CLogMan.Log(string.Format("CONNECTED! {0} - {1}", address, name));
			}
			this.WaitCoroutinePop(uiCoHandler);
			yield break;
		}

		/// <summary>
		/// Sends a disconnect request and polls every fixed update until Disconnected is set, with
		/// no timeout. It then pops its handle so a waiting caller can continue.
		/// </summary>
		private IEnumerator CoDisconnectServer(ICLListener listener = null)
		{
			uint uiCoHandler = this.WaitCoroutinePush();
			if (listener == null) {
				listener = CCLConnect.Listener;
			}
			CLogMan.Log("DISCONNECTING..");
			listener.RequestDisconnect();
			while (!listener.Disconnected) {
				yield return new WaitForFixedUpdate();
			}
			CLogMan.Log("DISCONNECTED!");
			this.WaitCoroutinePop(uiCoHandler);
			yield break;
		}

		/// <summary>
		/// Runs the group battle entry sequence. It enters a group on the control center, then
		/// waits for the ready-to-entry event while reacting to DoGroupMatching, LeaveGroup and
		/// dissolution. On a successful match it switches to the game server and logs in.
		/// </summary>
		private IEnumerator CoGroupEntryProcess(int event_id, string group_pass, int group_status)
		{
			uint uiCoHandler = this.WaitCoroutinePush();
			this.IsOnline = true;
			CCLConnect.Listener.SetOnline(true);
			bool bError = false;
			// Shared by every request in this coroutine. NONE is ignored. Any other issue sets
			// bError, starts a disconnect that nobody waits on, and shows a RESTART error. Later
			// stages check bError before continuing.
			Action<eERROR_ISSUE_B> errorAction = delegate(eERROR_ISSUE_B ei)
			{
				if (ei != eERROR_ISSUE_B.NONE) {
					bError = true;
					CLogMan.Log("network error in " + string.Format("{0}:{1}", base.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name));
					base.StartCoroutine(this.CoDisconnectServer(null));
					this.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, ei, eERROR_PROCESS_B.RESTART);
				}
			};
			// Resets the flags that DoGroupMatching and LeaveGroup set. Otherwise a request left
			// over from an earlier group session would fire immediately in the wait loop.
			m_bDoGroupMatching = false;
			m_bLeaveGroup = false;
			m_bWaitRestart = false;
			// The event handlers are registered before connecting, so events the control center
			// sends straight after entry already have handlers.
			CCLConnect.Listener.SetEventAction(EventCode.EV_RESULT, new Action(this.Act_Recv_EventResult));
			CCLConnect.Listener.SetEventAction(EventCode.EV_C2_CL_READY_TOENTRY, new Action(this.Act_Recv_EventReadyToEntry));
			CCLConnect.Listener.SetEventAction(EventCode.EV_NPC_ASSIGN, new Action(this.Act_Recv_EventNPCAssign));
			CCLConnect.Listener.SetEventAction(EventCode.EV_INIT_POS, new Action(this.Act_Recv_EventSetInitialPosition));
			CCLConnect.Listener.SetEventAction(EventCode.EV_FORCED_LEAVE, new Action(this.Act_Recv_EventForcedLeave));
			CCLConnect.Listener.SetEventAction(EventCode.EV_STAMP, new Action(this.Act_Recv_EventEvStamp));
			CCLConnect.Listener.SetEventAction(EventCode.EV_EMOTION, new Action(this.Act_Recv_EventEvEmotion));
			CLogMan.Log("Connecting to Ord.ControlCenter...");
			uint uiCoWait = this.StartFixedCoroutine(this.CoConnectServer(this.ControlCenter_IPAddr_PortNo, this.m_sControlCenter_ServiceName, null));
			while (this.IsWaitCoroutine(uiCoWait)) {
				yield return new WaitForFixedUpdate();
			}
			// errorAction is not passed to CoConnectServer, so a connect failure shows up only as
			// Listener.Connected being false.
			if (!bError) {
				if (!CCLConnect.Listener.Connected) {
					CLogMan.Log("Connect Failed!");
					ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
				} else {
					uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestGroupEntry(event_id, group_pass, group_status), errorAction, null));
					while (this.IsWaitCoroutine(uiCoWait)) {
						yield return new WaitForFixedUpdate();
					}
					if (!bError) {
						bool bFinished = false;
						// Both success results call JoinGroupRoom, and forced dissolution and
						// retry call JoinGroupBattleRoom. All four then continue into the wait
						// loop. The listed failures disconnect, show the error window and finish.
						// Any result not listed also falls through to the wait loop.
						GROUP_NOTIFY groupNotify = CCLConnect.Listener.ResultOfGroupEntry;
						switch (groupNotify) {
						case GROUP_NOTIFY.GN_CREATE_SUCCESS:
							CLogMan.Log("Group Create Complete!", eLOGCOLOR.b);
							CMenuMan.Instance.CurrentSect.CallMethod("JoinGroupRoom", CCLConnect.Listener.GroupPassword);
							break;
						case GROUP_NOTIFY.GN_ENTRY_SUCCESS:
							CLogMan.Log("Group Join Complete!", eLOGCOLOR.b);
							CMenuMan.Instance.CurrentSect.CallMethod("JoinGroupRoom", CCLConnect.Listener.GroupPassword);
							break;
						case GROUP_NOTIFY.BATTLE_FORCED_DISSOLUTION:
							CMenuMan.Instance.CurrentSect.CallMethod("JoinGroupBattleRoom", CCLConnect.Listener.GroupPassword);
							break;
						case GROUP_NOTIFY.BATE_RETRY:
							CMenuMan.Instance.CurrentSect.CallMethod("JoinGroupBattleRoom", CCLConnect.Listener.GroupPassword);
							break;
						case GROUP_NOTIFY.FAILURE_GROUPID_NG:
						case GROUP_NOTIFY.FAILURE_PASSWORD_NG:
						case GROUP_NOTIFY.FAILURE_ALREADY_MATCHING:
						case GROUP_NOTIFY.FAILURE_ALREADY_STARTED:
						case GROUP_NOTIFY.GN_ERROR_OVER:
						case GROUP_NOTIFY.FAILURE_UNAVAILABLE_EVENT:
							uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(null));
							while (this.IsWaitCoroutine(uiCoWait)) {
								yield return new WaitForFixedUpdate();
							}
							CLogMan.Log("入室失敗", eLOGCOLOR.b);
							CMenuMan.Instance.CurrentSect.CallMethod("OpenErrorWindow", CCLConnect.Listener.ResultOfGroupEntry);
							bFinished = true;
							break;
						}
						if (!bFinished) {
							CLogMan.Log("Wait Matching Completion...");
							bool bDoneMatchingEntry = false;
							// Polls every fixed update until the ready-to-entry event arrives. The
							// checks run in this order: lost connection, a pending matching
							// request, a leave request, then group dissolution. Any of these
							// except the matching request ends the sequence.
							while (!CCLConnect.Listener.IsReceivedEvent(EventCode.EV_C2_CL_READY_TOENTRY)) {
								if (!CCLConnect.Listener.Connected) {
									CLogMan.Log("Connect Failed!");
									this.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
									bFinished = true;
									break;
								}
								// bDoneMatchingEntry lets the matching request go out at most once
								// per entry. Further DoGroupMatching calls set the flag again but
								// are ignored here.
								if (m_bDoGroupMatching && !bDoneMatchingEntry) {
									CLogMan.Log("出撃!", eLOGCOLOR.b);
									m_bDoGroupMatching = false;
									uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestMatching(event_id), errorAction, null));
									while (this.IsWaitCoroutine(uiCoWait)) {
										yield return new WaitForFixedUpdate();
									}
									if (bError) {
										bFinished = true;
										break;
									}
									bDoneMatchingEntry = true;
								}
								// The cancel request's result is not checked. The disconnect and
								// ReturnGroupMenu still follow, even if errorAction has already
								// started its own disconnect.
								if (m_bLeaveGroup) {
									CLogMan.Log("退室!", eLOGCOLOR.b);
									uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestGroupCancel(), errorAction, null));
									while (this.IsWaitCoroutine(uiCoWait)) {
										yield return new WaitForFixedUpdate();
									}
									uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(null));
									while (this.IsWaitCoroutine(uiCoWait)) {
										yield return new WaitForFixedUpdate();
									}
									CMenuMan.Instance.CurrentSect.CallMethod("ReturnGroupMenu");
									bFinished = true;
									break;
								}
								if (CCLConnect.Listener.GroupState == GROUP_NOTIFY.MATCHING_DISSOLUTION) {
									CLogMan.Log("解散", eLOGCOLOR.b);
									uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(null));
									while (this.IsWaitCoroutine(uiCoWait)) {
										yield return new WaitForFixedUpdate();
									}
									CMenuMan.Instance.CurrentSect.CallMethod("OpenErrorWindow", CCLConnect.Listener.GroupState);
									CMenuMan.Instance.CurrentSect.CallMethod("ReturnGroupMenu");
									bFinished = true;
									break;
								}
								yield return new WaitForFixedUpdate();
							}
							if (!bFinished) {
								CLogMan.Log("Matching Check");
								// Sets the ready-to-entry event back to NoInput once it has been
								// seen, before the matching result is read.
								CCLConnect.Listener.SetEventState(EventCode.EV_C2_CL_READY_TOENTRY, EventState.NoInput);
								// A failed match, or the FakeMatchingFail debug switch, goes
								// through errorAction with MATCHING_ERROR. That disconnects and
								// shows a RESTART error instead of moving to the game server.
								if (!CCLConnect.Listener.MatchingComplete || CDebugParam.Instance.FakeMatchingFail) {
									errorAction(eERROR_ISSUE_B.MATCHING_ERROR);
								} else {
									CLogMan.Log("Matching Complete!");
									CLogMan.Log("Disconnecting from Ord.ControlCenter...");
									// The control center connection is closed before the game
									// server connection is opened, because both use the same
									// shared listener.
									uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(null));
									while (this.IsWaitCoroutine(uiCoWait)) {
										yield return new WaitForFixedUpdate();
									}
									CLogMan.Log("Connecting to Ord.Server...");
									CLogMan.Log("UserID = " + CCLConnect.Listener.LoginUserID);
									uiCoWait = this.StartFixedCoroutine(this.CoConnectServer(CCLConnect.Listener.GameServerAddress, CCLConnect.Listener.GameServerName, null));
									while (this.IsWaitCoroutine(uiCoWait)) {
										yield return new WaitForFixedUpdate();
									}
									if (!CCLConnect.Listener.Connected) {
										CLogMan.Log("Connect Failed!");
										this.ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
									} else {
										CLogMan.Log("Login...");
										uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestLogin(), errorAction, null));
										while (this.IsWaitCoroutine(uiCoWait)) {
											yield return new WaitForFixedUpdate();
										}
										if (!bError) {
											// CoGameFieldProcess is started with a plain
											// StartCoroutine, not tracked by a handle. This
											// coroutine does not wait for it before asking the
											// section to start battle mode.
											base.StartCoroutine(this.CoGameFieldProcess());
											CMenuMan.Instance.CurrentSect.CallMethod("StartBattleMode");
										}
									}
								}
							}
						}
					}
				}
			}
			// On the success path the listener is still connected to the game server, so IsOnline
			// stays true. Paths that ended by disconnecting, or that set bError, clear it.
			this.WaitCoroutinePop(uiCoHandler);
			if (bError || !CCLConnect.Listener.Connected || this.IsNetworkError()) {
				this.IsOnline = false;
			}
			yield break;
		}

		/// <summary>
		/// Only sets a flag, which CoGroupEntryProcess consumes in its wait loop. Outside that loop
		/// nothing reads it until the next entry resets it.
		/// </summary>
		public void DoGroupMatching()
		{
			CLogMan.Log("CLLConnect.DoGroupMatching", eLOGCOLOR.b);
			this.m_bDoGroupMatching = true;
		}

		/// <summary>
		/// Sets a flag that the group wait loop checks every fixed update. The flag is cleared only
		/// when the next CoGroupEntryProcess starts.
		/// </summary>
		public void LeaveGroup()
		{
			this.m_bLeaveGroup = true;
		}

		/// <summary>
		/// Runs the non-group entry sequence. On the player data server it optionally updates
		/// tutorial progress, then requests matching points and the event battle open list. Next it
		/// matches on the control center and waits for the ready-to-entry event. Last it connects
		/// to the game server, logs in and starts the game field coroutine.
		/// </summary>
		private IEnumerator CoEntryProcess()
		{
			uint uiCoHandler = this.WaitCoroutinePush();
			this.IsOnline = true;
			// The listener is put online only outside quests, outside training mode and when the
			// OfflineGamerServer debug switch is off. Every other case runs it offline.
			if (!CMenuMan.Instance.IsQuest() && !CDebugParam.Instance.OfflineGamerServer && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING) {
				CCLConnect.Listener.SetOnline(true);
			} else {
				CCLConnect.Listener.SetOnline(false);
			}
			bool bError = false;
			// Unlike the group flow, this error handler does not disconnect. It reports the error
			// and sets the static s_bRecvNetworkError flag, and it sets bError, which ends every
			// later stage.
			Action<eERROR_ISSUE_B> errorAction = delegate(eERROR_ISSUE_B ei)
			{
				if (ei != eERROR_ISSUE_B.NONE) {
					bError = true;
					ConsoleInput.AddText("network error in " + string.Format("{0}:{1}", base.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name));
					this.ErrorReport(eERROR_CATEGORY.ERROR_CONNECTION, ei, eERROR_PROCESS_B.RESTART);
					CCLConnect.s_bRecvNetworkError = true;
				}
			};
			m_bWaitRestart = false;
			CCLConnect.Listener.SetEventAction(EventCode.EV_RESULT, new Action(this.Act_Recv_EventResult));
			CCLConnect.Listener.SetEventAction(EventCode.EV_C2_CL_READY_TOENTRY, new Action(this.Act_Recv_EventReadyToEntry));
			CCLConnect.Listener.SetEventAction(EventCode.EV_NPC_ASSIGN, new Action(this.Act_Recv_EventNPCAssign));
			CCLConnect.Listener.SetEventAction(EventCode.EV_INIT_POS, new Action(this.Act_Recv_EventSetInitialPosition));
			CCLConnect.Listener.SetEventAction(EventCode.EV_FORCED_LEAVE, new Action(this.Act_Recv_EventForcedLeave));
			CCLConnect.Listener.SetEventAction(EventCode.EV_STAMP, new Action(this.Act_Recv_EventEvStamp));
			CCLConnect.Listener.SetEventAction(EventCode.EV_EMOTION, new Action(this.Act_Recv_EventEvEmotion));
			ConsoleInput.AddText("Connecting to Ord.PlayerDataServer...");
			uint uiCoWait = this.StartFixedCoroutine(this.CoConnectServer(CCLConnect.Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null));
			while (this.IsWaitCoroutine(uiCoWait)) {
				yield return new WaitForFixedUpdate();
			}
			if (!CCLConnect.Listener.Connected) {
				ConsoleInput.AddText("Connect Failed!");
				ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
			} else {
				// The tutorial progress update runs only in WORLD battle mode, outside the
				// CSect_QuickBattle2 section and with the offline debug switch off. Its result is
				// not fed into errorAction.
				if (CMenuMan.Instance.NowSect != "CSect_QuickBattle2" && CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD && !CDebugParam.Instance.OfflineGamerServer) {
					uiCoWait = this.StartFixedCoroutine(this.CoTutorialProgressUpdate(44, null));
					while (this.IsWaitCoroutine(uiCoWait)) {
						yield return new WaitForFixedUpdate();
					}
				}
				// The event id normally comes from CEventBattleMode.s_eventID. In the
				// CSect_QuickBattle2 section it is fixed to 1, and that value is used for both the
				// matching point and matching requests.
				int event_id = CEventBattleMode.s_eventID;
				if (CMenuMan.Instance.NowSect == "CSect_QuickBattle2") {
					event_id = 1;
				}
				uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestMatchingPoint(event_id), errorAction, null));
				while (this.IsWaitCoroutine(uiCoWait)) {
					yield return new WaitForFixedUpdate();
				}
				bool bFinished = bError;
				// The open list is requested only when the listener reports IsOnLine. Otherwise
				// the sequence goes straight on to the control center.
				if (!bFinished && CCLConnect.Listener.IsOnLine) {
					uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestEventBattleOpenList(), errorAction, null));
					while (this.IsWaitCoroutine(uiCoWait)) {
						yield return new WaitForFixedUpdate();
					}
					bFinished = bError;
				}
				if (!bFinished) {
					ConsoleInput.AddText("Disconnecting from Ord.PlayerDataServer...");
					uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(null));
					while (this.IsWaitCoroutine(uiCoWait)) {
						yield return new WaitForFixedUpdate();
					}
					ConsoleInput.AddText("Connecting to Ord.ControlCenter...");
					uiCoWait = this.StartFixedCoroutine(this.CoConnectServer(this.ControlCenter_IPAddr_PortNo, this.m_sControlCenter_ServiceName, null));
					while (this.IsWaitCoroutine(uiCoWait)) {
						yield return new WaitForFixedUpdate();
					}
					if (!bError) {
						if (!CCLConnect.Listener.Connected) {
							ConsoleInput.AddText("Connect Failed!");
							ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
						} else {
							// When replaying, the matching request and the wait for ready-to-entry
							// are skipped entirely. The flow goes directly to the game server.
							if (!this.IsReplaying()) {
								ConsoleInput.AddText("Matching...");
								uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestMatching(event_id), errorAction, null));
								while (this.IsWaitCoroutine(uiCoWait)) {
									yield return new WaitForFixedUpdate();
								}
								bFinished = bError;
								if (!bFinished) {
									ConsoleInput.AddText("Wait Matching Completion...");
									while (!CCLConnect.Listener.IsReceivedEvent(EventCode.EV_C2_CL_READY_TOENTRY)) {
										if (!CCLConnect.Listener.Connected) {
											ConsoleInput.AddText("Connect Failed!");
											ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
											bFinished = true;
											break;
										}
										yield return new WaitForFixedUpdate();
									}
								}
								if (!bFinished) {
									CCLConnect.Listener.SetEventState(EventCode.EV_C2_CL_READY_TOENTRY, EventState.NoInput);
									// A failed match here calls OnMatchingCompleteFailed instead
									// of errorAction, so bError stays false and only bFinished
									// stops the sequence.
									if (!CCLConnect.Listener.MatchingComplete || CDebugParam.Instance.FakeMatchingFail) {
										this.OnMatchingCompleteFailed();
										bFinished = true;
									} else {
										ConsoleInput.AddText("Matching Complete!");
									}
								}
							}
							if (!bFinished) {
								ConsoleInput.AddText("Disconnecting from Ord.ControlCenter...");
								uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(null));
								while (this.IsWaitCoroutine(uiCoWait)) {
									yield return new WaitForFixedUpdate();
								}
								ConsoleInput.AddText("Connecting to Ord.Server...");
								ConsoleInput.AddText("UserID = " + CCLConnect.Listener.LoginUserID);
								uiCoWait = this.StartFixedCoroutine(this.CoConnectServer(CCLConnect.Listener.GameServerAddress, CCLConnect.Listener.GameServerName, null));
								while (this.IsWaitCoroutine(uiCoWait)) {
									yield return new WaitForFixedUpdate();
								}
								if (!CCLConnect.Listener.Connected) {
									ConsoleInput.AddText("Connect Failed!");
									ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
								} else {
									ConsoleInput.AddText("Login...");
									// During replay the login request is skipped, yet
									// CoGameFieldProcess is still started once the game server
									// connection succeeds.
									if (!this.IsReplaying()) {
										uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(() => CCLConnect.Listener.RequestLogin(), errorAction, null));
										while (this.IsWaitCoroutine(uiCoWait)) {
											yield return new WaitForFixedUpdate();
										}
										bFinished = bError;
									}
									if (!bFinished) {
										// CoGameFieldProcess is started untracked, so the handle
										// popped below does not wait for it.
										base.StartCoroutine(this.CoGameFieldProcess());
									}
								}
							}
						}
					}
				}
			}
			// The handle is popped after every path. IsOnline is then cleared if any error was
			// recorded, the listener is no longer connected, or IsNetworkError reports a problem.
			this.WaitCoroutinePop(uiCoHandler);
			if (bError || !CCLConnect.Listener.Connected || this.IsNetworkError()) {
				this.IsOnline = false;
			}
			yield break;
		}
	}
}
