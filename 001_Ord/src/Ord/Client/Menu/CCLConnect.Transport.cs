/*
 * Connects to the friend or player-data server, sends one or more requests, and turns the outcome
 * into UI updates or error dialogs; it also handles incoming battle events and runs the fixed-step
 * battle time loop. Each public request method starts CoConnectAndRequest or CoConnectAndRequest2,
 * which differ only in whether Listener or Listener2 and its online flag are used; both go through
 * CoConnectAndRequest0. That coroutine connects, runs each RequestAction in order through
 * CoSendRequest, disconnects, and then calls the success delegate or one of the error delegates.
 * m_bConnectError is shared state that later steps and CoMultiConnectAndRequest read to stop
 * early.
 */
namespace Ord.Client.Menu
{
    using Ord.Client.Battle;
    using Ord.Client.Network;
    using Ord.Client.PlayerData;
    using Ord.Client.Render;
    using Ord.Common;
    using Ord.Common.Enum;
    using Ord.Common.Packet;
    using System;
    using System.Collections;
    using UnityEngine;

    public partial class CCLConnect : CWrapBehaviour
    {
        /// <summary>
        /// Asks the friend server through Listener2 for a rival's detail; on success it sets the
        /// player-page static flags, shows the PlayerPage panel and stores a CRivalDetail filled
        /// from Listener.RivalDetail. Connection and request errors both go to
        /// ErrorDisplay_HomeTown.
        /// </summary>
        public void GetDetail(int id)
        {
            base.StartCoroutine(this.CoConnectAndRequest2(Listener.FriendServerAddress, Listener.FriendServerName, delegate {
                CHomeTown_PlayerPage.s_bWaitSimpleOpen = true;
                CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").SetActive(true);
                CRivalDetail detail = new CRivalDetail();
                detail.SetPacket(Listener.RivalDetail);
                CHomeTown_PlayerPage.s_rivalData = detail;
            }, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener2.RequestRivalDetail(id), null) }));
        }

        /// <summary>
        /// Same rival-detail request as GetDetail, but the result only goes into m_RivalData and no
        /// panel is opened; errors use ErrorDisplay_default_or_nosection.
        /// </summary>
        public void RequestRivalData(int userId)
        {
            base.StartCoroutine(this.CoConnectAndRequest2(Listener.FriendServerAddress, Listener.FriendServerName, delegate {
                this.m_RivalData = new CRivalDetail();
                this.m_RivalData.SetPacket(Listener.RivalDetail);
            }, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_default_or_nosection), new RequestAction[] { new RequestAction(() => Listener2.RequestRivalDetail(userId), null) }));
        }

        /// <summary>
        /// Searches for a rival by id. A completed exchange can still mean "not found": the success
        /// delegate checks Listener.RivalResult and calls Success or Failed on the search panel. On
        /// connection or request errors the panel gets Failed with whatever RivalResult holds at
        /// that moment, before the home-town error dialog is shown.
        /// </summary>
        public void SearchRequest(string id)
        {
            base.StartCoroutine(this.CoConnectAndRequest2(Listener.FriendServerAddress, Listener.FriendServerName, delegate {
                if (Listener.RivalResult == eRESULT_RIVAL.OK)
                {
                    Debug.Log("SEARCH:UID=" + Listener.SearchUserID);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Success(Listener.SearchUserID);
                }
                else
                {
                    Debug.Log("SEARCH: " + Listener.RivalResult);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Failed(Listener.RivalResult);
                }
            }, eERROR_CATEGORY.ERROR_CONNECTION, delegate (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) {
                CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Failed(Listener.RivalResult);
                this.ErrorDisplay_HomeTown(cate, issue);
            }, delegate (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) {
                CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_PlayerSearch").GetComponent<CRivalPlayerSearch>().Failed(Listener.RivalResult);
                this.ErrorDisplay_HomeTown(cate, issue);
            }, new RequestAction[] { new RequestAction(() => Listener2.RequestRivalSearch(id), null) }));
        }

        /// <summary>
        /// Requests the support list from the friend server via Listener; there is no success
        /// delegate, so nothing runs on success here beyond the request itself.
        /// </summary>
        public void ConnectSupportMemberGet()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.FriendServerAddress, Listener.FriendServerName, null, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<PacketCode>(Listener.RequestSupportList), null) }));
        }

        /// <summary>
        /// The only support request sent to the player-data server rather than the friend server;
        /// as with the others, success has no delegate.
        /// </summary>
        public void ConnectSupportRecv()
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(new Func<PacketCode>(Listener.RequestSupportRecv), null) }));
        }

        public void ConnectSupportSend(int userId, string fbId)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.FriendServerAddress, Listener.FriendServerName, null, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestSupportSend(userId, fbId), null) }));
        }

        public void ConnectSupportMemberDelete(string userId)
        {
            base.StartCoroutine(this.CoConnectAndRequest(Listener.FriendServerAddress, Listener.FriendServerName, null, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener.RequestSupportDelete(userId), null) }));
        }

        /// <summary>
        /// Sent through Listener2 to the player-data server with no success delegate, so only
        /// errors produce a visible reaction here.
        /// </summary>
        public void RequestLobiReward()
        {
            base.StartCoroutine(this.CoConnectAndRequest2(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, eERROR_CATEGORY.ERROR_CONNECTION, new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new Action<eERROR_CATEGORY, eERROR_ISSUE_B>(this.ErrorDisplay_HomeTown), new RequestAction[] { new RequestAction(() => Listener2.RequestLobiReward(), null) }));
        }

        public void RequestTwitterReward()
        {
            base.StartCoroutine(this.CoConnectAndRequest2(Listener.PlayerDataServerAddress, this.m_sPlayerDataServer_ServiceName, null, eERROR_CATEGORY.ERROR_CONNECTION, delegate (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) {
                this.ErrorDisplay_HomeTown(cate, issue);
            }, delegate (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) {
                this.ErrorDisplay_HomeTown(cate, issue);
            }, new RequestAction[] { new RequestAction(() => Listener2.RequestTwitterReward(), null) }));
        }

        /// <summary>
        /// Binds Listener and its IsOnline setter to the shared connect-and-request coroutine.
        /// </summary>
        private IEnumerator CoConnectAndRequest(string serverAddress, string serverName, Action delSuccess, eERROR_CATEGORY errCate, Action<eERROR_CATEGORY, eERROR_ISSUE_B> delConnErr, Action<eERROR_CATEGORY, eERROR_ISSUE_B> delReqErr, params RequestAction[] listRequest)
        {
            return this.CoConnectAndRequest0(Listener, new Action<bool>(this.SetOnline), serverAddress, serverName, delSuccess, errCate, delConnErr, delReqErr, listRequest);
        }

        /// <summary>
        /// Binds Listener2 and its IsOnline2 setter to the shared connect-and-request coroutine.
        /// </summary>
        private IEnumerator CoConnectAndRequest2(string serverAddress, string serverName, Action delSuccess, eERROR_CATEGORY errCate, Action<eERROR_CATEGORY, eERROR_ISSUE_B> delConnErr, Action<eERROR_CATEGORY, eERROR_ISSUE_B> delReqErr, params RequestAction[] listRequest)
        {
            return this.CoConnectAndRequest0(Listener2, new Action<bool>(this.SetOnline2), serverAddress, serverName, delSuccess, errCate, delConnErr, delReqErr, listRequest);
        }

        /// <summary>
        /// Passed as a delegate so the shared coroutine can raise and lower the flag matching the
        /// listener it was given.
        /// </summary>
        private void SetOnline(bool value)
        {
            IsOnline = value;
        }

        private void SetOnline2(bool value)
        {
            IsOnline2 = value;
        }

        /// <summary>
        /// Runs one connect, request and disconnect cycle on the given listener. On a failed
        /// connect it reports CONECTION_ERROR through delConnErr, or through ErrorDisplay with
        /// RESTART when delConnErr is null, and sends no request. On the first request that returns
        /// a nonzero issue it disconnects, reports through delReqErr (or ErrorDisplay), and stops,
        /// so delSuccess and later requests do not run. delSuccess is called only after every
        /// request succeeded and the listener was disconnected. With an empty listRequest it
        /// connects, disconnects and calls delSuccess.
        /// </summary>
        private IEnumerator CoConnectAndRequest0(ICLListener listener, Action<bool> onlineSetter, string serverAddress, string serverName, Action delSuccess, eERROR_CATEGORY errCate, Action<eERROR_CATEGORY, eERROR_ISSUE_B> delConnErr, Action<eERROR_CATEGORY, eERROR_ISSUE_B> delReqErr, params RequestAction[] listRequest)
        {
            // The handle from WaitCoroutinePush is released by WaitCoroutinePop at the end on
            // every path, because every break leaves the loop and reaches the pop.
            uint uiCoHandler = this.WaitCoroutinePush();
            // Written only by errorAction; it stays 0 while every request succeeds, and the first
            // nonzero value ends the loop.
            eERROR_ISSUE_B issue = 0;
            if (onlineSetter != null)
            {
                onlineSetter(true);
            }
            listener.SetOnline(true);
            // Cleared here so that an error from an earlier run does not stop this one; it is set
            // again below on a failed connect or request.
            this.m_bConnectError = false;
            Action<eERROR_ISSUE_B> errorAction = delegate (eERROR_ISSUE_B ei)
            {
                issue = ei;
            };
            // Each child coroutine is started with StartFixedCoroutine and then polled once per
            // fixed update until IsWaitCoroutine reports it finished.
            uint uiCoWait = this.StartFixedCoroutine(this.CoConnectServer(serverAddress, serverName, listener));
            while (this.IsWaitCoroutine(uiCoWait))
            {
                yield return new WaitForFixedUpdate();
            }
            if (!listener.Connected)
            {
                ConsoleInput.AddText("Connect Failed!");
                this.m_bConnectError = true;
                if (delConnErr == null)
                {
                    this.ErrorDisplay(errCate, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);
                }
                else
                {
                    delConnErr(errCate, eERROR_ISSUE_B.CONECTION_ERROR);
                }
            }
            else
            {
                // Requests run strictly one after another: the next one is not sent until the
                // previous response, error or disconnect has been handled.
                RequestAction[] actionArray = listRequest;
                int index = 0;
                while (true)
                {
                    if (index >= actionArray.Length)
                    {
                        // All requests are done: disconnect first, so delSuccess runs with the
                        // connection already closed.
                        uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(listener));
                        while (this.IsWaitCoroutine(uiCoWait))
                        {
                            yield return new WaitForFixedUpdate();
                        }
                        if (delSuccess != null)
                        {
                            delSuccess();
                        }
                        break;
                    }
                    var request = actionArray[index];
                    // A RequestAction with func is sent as a packet; one with only a coroutine is
                    // run as is; one with neither, or a null entry, is skipped.
                    if ((request != null) && (request.func != null))
                    {
                        // errorAction is an Action<eERROR_ISSUE_B>, so this picks the
                        // CoSendRequest overload that reports the issue value.
                        uiCoWait = this.StartFixedCoroutine(this.CoSendRequest(request.func, errorAction, listener));
                        while (this.IsWaitCoroutine(uiCoWait))
                        {
                            yield return new WaitForFixedUpdate();
                        }
                        if (issue != 0)
                        {
                            this.m_bConnectError = true;
                            uiCoWait = this.StartFixedCoroutine(this.CoDisconnectServer(listener));
                            while (this.IsWaitCoroutine(uiCoWait))
                            {
                                yield return new WaitForFixedUpdate();
                            }
                            if (delReqErr == null)
                            {
                                this.ErrorDisplay(errCate, issue, eERROR_PROCESS_B.RESTART);
                            }
                            else
                            {
                                delReqErr(errCate, issue);
                            }
                            break;
                        }
                        // The per-request callback runs only after that request succeeded and
                        // before the next one is sent.
                        if (request.callback != null)
                        {
                            request.callback();
                        }
                    }
                    else if ((request != null) && (request.coroutine != null))
                    {
                        uiCoWait = this.StartFixedCoroutine(request.coroutine);
                        while (this.IsWaitCoroutine(uiCoWait))
                        {
                            yield return new WaitForFixedUpdate();
                        }
                        // A custom coroutine stops the sequence only when bErrorBreak is set and
                        // it raised m_bConnectError; no disconnect or error delegate runs on this
                        // path.
                        if (request.bErrorBreak && this.m_bConnectError)
                        {
                            break;
                        }
                    }
                    index++;
                }
            }
            this.WaitCoroutinePop(uiCoHandler);
            // Only the setter flag is lowered here; the listener's own SetOnline(true) from the
            // start is not reversed in this method.
            if (onlineSetter != null)
            {
                onlineSetter(false);
            }
        }

        /// <summary>
        /// Runs several connect-and-request coroutines one after another under one wait handle and
        /// IsOnline, stopping after the first one that leaves m_bConnectError set. Each inner
        /// CoConnectAndRequest0 clears the flag at its start, so only the coroutine just finished
        /// decides whether to stop.
        /// </summary>
        private IEnumerator CoMultiConnectAndRequest(params IEnumerator[] connectAndRequest)
        {
            uint uiCoHandler = this.WaitCoroutinePush();
            this.SetOnline(true);
            this.m_bConnectError = false;
            foreach (IEnumerator coroutine in connectAndRequest)
            {
                uint uiCoWait = this.StartFixedCoroutine(coroutine);
                while (this.IsWaitCoroutine(uiCoWait))
                {
                    yield return new WaitForFixedUpdate();
                }
                if (this.m_bConnectError)
                {
                    break;
                }
            }
            this.WaitCoroutinePop(uiCoHandler);
            this.SetOnline(false);
        }

        /// <summary>
        /// Sends all requests at once rather than in order: each gets its own CoSendRequest started
        /// with StartCoroutine, and this coroutine waits until every one has reported. delCallback
        /// receives one issue per request in the same order as aryRequest. With an empty array the
        /// count already matches, so delCallback gets an empty array at the first check.
        /// </summary>
        private IEnumerator CoSendMultiRequest(Func<PacketCode>[] aryRequest, Action<eERROR_ISSUE_B[]> delCallback, ICLListener listener = null)
        {
            uint uiCoHandler = this.WaitCoroutinePush();
            int cnt = 0;
            eERROR_ISSUE_B[] aryIssue = new eERROR_ISSUE_B[aryRequest.Length];
            int i = 0;
            while (i < aryRequest.Length)
            {
                // A copy per iteration is needed because i is declared outside the loop; a lambda
                // capturing i would see its final value and write every result to the same slot.
                int iSlot = i;
                base.StartCoroutine(this.CoSendRequest(aryRequest[i], delegate (eERROR_ISSUE_B ei) {
                    aryIssue[iSlot] = ei;
                    // Incremented once per finished request, whether it succeeded or failed, so
                    // the wait below ends only when all have reported.
                    cnt++;
                }, listener));
                i++;
            }
            while (cnt != aryRequest.Length)
            {
                yield return new WaitForFixedUpdate();
            }
            delCallback(aryIssue);
            this.WaitCoroutinePop(uiCoHandler);
        }

        /// <summary>
        /// Sends one request and reports its outcome as an eERROR_ISSUE_B, 0 meaning success. When
        /// no listener is given, Listener is used.
        /// </summary>
        private IEnumerator CoSendRequest(Func<PacketCode> delRequest, Action<eERROR_ISSUE_B> delCallback, ICLListener listener = null)
        {
            uint uiCoHandler = this.WaitCoroutinePush();
            if (listener == null)
            {
                listener = Listener;
            }
            eERROR_ISSUE_B issue = 0;
            // The debug parameters can fake a connection or maintenance error; in that case no
            // packet is sent and the fake issue is reported at once, with connection checked
            // before maintenance.
            if ((CDebugParam.Instance != null) && CDebugParam.Instance.FakeConnectionError)
            {
                issue = eERROR_ISSUE_B.CONECTION_ERROR;
                delCallback(issue);
            }
            else if ((CDebugParam.Instance != null) && CDebugParam.Instance.FakeMaintenanceError)
            {
                issue = eERROR_ISSUE_B.MAINTENACE_ERROR;
                delCallback(issue);
            }
            else
            {
                // The request delegate sends the packet and returns its code, which is the key
                // used to poll for and read the response.
                PacketCode eCode = delRequest();
                CLogMan.Log(string.Format("REQ:{0}", eCode));
                // Waits until a response for this code arrives or the connection drops, whichever
                // comes first, checking once per fixed update.
                while (!listener.IsReceivedRequestResponse(eCode) && listener.Connected)
                {
                    yield return new WaitForFixedUpdate();
                }
                RequestState state = listener.GetRequestResponse(eCode);
                // The stored state is reset to NoInput after reading, so a later request with the
                // same code does not see this response as already received.
                listener.SetRequestResponse(eCode, RequestState.NoInput);
                // A lost connection outranks a Failed state: even if a response came in, a
                // disconnect reports CONECTION_ERROR rather than the server's issue.
                if (!listener.Connected)
                {
                    issue |= eERROR_ISSUE_B.CONECTION_ERROR;
                    CLogMan.Log(string.Format("ERR_CONN:{0}", eCode));
                }
                else if (state == RequestState.Failed)
                {
                    issue |= listener.GetErrorIssue(eCode);
                    CLogMan.Log(string.Format("ERR_RES:{0} {1}", eCode, issue));
                }
                else
                {
                    CLogMan.Log(string.Format("RES:{0}", eCode));
                }
                if (delCallback != null)
                {
                    delCallback(issue);
                }
            }
            this.WaitCoroutinePop(uiCoHandler);
        }

        /// <summary>
        /// Simpler variant that only signals failure through delError, with no issue value and no
        /// debug fakes. Failure means a Failed state or a lost connection; delError may be null, in
        /// which case failures go unreported.
        /// </summary>
        private IEnumerator CoSendRequest(Func<PacketCode> delRequest, Action delError = null, ICLListener listener = null)
        {
            uint uiCoHandler = this.WaitCoroutinePush();
            if (listener == null)
            {
                listener = Listener;
            }
            PacketCode eCode = delRequest();
            while (!listener.IsReceivedRequestResponse(eCode) && listener.Connected)
            {
                yield return new WaitForFixedUpdate();
            }
            RequestState state = listener.GetRequestResponse(eCode);
            listener.SetRequestResponse(eCode, RequestState.NoInput);
            if ((state == RequestState.Failed) || !listener.Connected)
            {
                if (delError != null)
                {
                    delError();
                }
            }
            this.WaitCoroutinePop(uiCoHandler);
        }

        private void Act_ErrorExit(string errorMessage)
        {
            ConsoleInput.AddText("network error in " + errorMessage);
        }

        /// <summary>
        /// Logs the matching-complete value carried by the ready-to-entry event.
        /// </summary>
        private void Act_Recv_EventReadyToEntry()
        {
            ConsoleInput.AddText(string.Format("Recv EV_C2_CL_READY_TOENTRY:{0}", Listener.MatchingComplete));
        }

        private void Act_Recv_EventNPCAssign()
        {
            ConsoleInput.AddText(string.Format("Recv EV_NPC_ASSIGN:{0}", Listener.AssignedParties.Count));
        }

        /// <summary>
        /// Sets m_bIsForceEnd when the result event arrives before the local map has reached game
        /// over, meaning the local simulation must be cut short; if the map already ended it is
        /// cleared.
        /// </summary>
        private void Act_Recv_EventResult()
        {
            ConsoleInput.AddText(string.Format("Recv EV_RESULT:{0} {1}", Listener.GameResult.SubmitUser, Listener.GameResult.VictoryTeam));
            if (CMapMan.Instance.IsGameOver())
            {
                this.m_bIsForceEnd = false;
            }
            else
            {
                ConsoleInput.AddText("fastforwarding now! forceend!");
                this.m_bIsForceEnd = true;
            }
        }

        /// <summary>
        /// Reports the flag set by the last result event; it stays as it was until another result
        /// event arrives.
        /// </summary>
        public bool IsForceEnd()
        {
            return this.m_bIsForceEnd;
        }

        private void Act_Recv_EventSetInitialPosition()
        {
            ConsoleInput.AddText(string.Format("Recv EV_INIT_POS", new object[0]));
            // Answers the initial-position event by giving the listener the map's current initial
            // party data.
            Listener.SetInitPos(CMapMan.Instance.GetInitialPartiesNotify());
        }

        private void Act_Recv_EventEvStamp()
        {
            ConsoleInput.AddText(string.Format("Recv EV_STAMP:ID={0} POS={1}", Listener.StampID, Listener.StampPos));
            // The stamp id from the event is cast straight to eSTAMP_NAME, so ids must match that
            // enum's values.
            CRenderManager.Stamp.CreateStampObject((eSTAMP_NAME) Listener.StampID, Listener.StampPos);
        }

        private void Act_Recv_EventEvEmotion()
        {
            ConsoleInput.AddText(string.Format("Recv EV_EMOTION:ID={0} PARTY_ID={1}", Listener.EmotionID, Listener.EmotionPartyID));
            CRenderManager.FieldObject.CreateEmotionIcon(Listener.EmotionPartyID, (eEMOTION) Listener.EmotionID, true);
        }

        /// <summary>
        /// Handles the server forcing this client out of the room. With the NoForceLeave debug flag
        /// it uploads logs instead of leaving. SESSION_CLOSE exits the game room quietly and
        /// returns before s_bRecvNetworkError is set; every other cause is reported as a
        /// world-battle error with RESTART.
        /// </summary>
        public void Act_Recv_EventForcedLeave()
        {
            ConsoleInput.AddText(string.Format("Recv EV_FORCED_LEAVE. InGame={0}, cause={1}", this.m_bInGame, Listener.ForceLeaveCause));
            if (CDebugParam.Instance.NoForceLeave)
            {
                base.StartCoroutine(this.Co_LogOutputAndUpload());
            }
            else
            {
                switch (Listener.ForceLeaveCause)
                {
                    case eFORCELEAVE_CAUSE.SESSION_CLOSE:
                    {
                        ConsoleInput.AddText("exit game room.");
                        this.ExitGameRoom();
                        return;
                    }
                }
                // Setting this flag keeps CheckConnection from reporting a second error for the
                // same disconnect.
                s_bRecvNetworkError = true;
                // Causes not listed in the switch below keep this default of TIMEOUT_ERROR.
                eERROR_ISSUE_B issue = eERROR_ISSUE_B.TIMEOUT_ERROR;
                switch (Listener.ForceLeaveCause)
                {
                    case eFORCELEAVE_CAUSE.JOIN_INCOMPLETE:
                        issue = eERROR_ISSUE_B.MATCHING_ERROR;
                        break;

                    case eFORCELEAVE_CAUSE.MANUAL_DISCONNECT:
                        issue = eERROR_ISSUE_B.LINK_ERROR;
                        break;

                    case eFORCELEAVE_CAUSE.PREPARE_TIMEOUT:
                        issue = eERROR_ISSUE_B.LINK_ERROR;
                        break;

                    case eFORCELEAVE_CAUSE.REQUEST_TIMEOUT:
                        issue = eERROR_ISSUE_B.TIMEOUT_ERROR;
                        break;

                    case eFORCELEAVE_CAUSE.CLOSE:
                        issue = eERROR_ISSUE_B.FAIL_ROOM_ERROR;
                        break;
                }
                this.ErrorReport(eERROR_CATEGORY.ERROR_WORLD_BATTLE, issue, eERROR_PROCESS_B.RESTART);
            }
        }

        /// <summary>
        /// Reports a dropped connection once while in game: only when the listener is marked
        /// online, the connection is gone and no network error was recorded yet. Returns false just
        /// for the call that reports it; later calls return true because s_bRecvNetworkError is
        /// then set.
        /// </summary>
        private bool CheckConnection()
        {
            if ((Listener.IsOnLine && this.m_bInGame) && (!Listener.Connected && !s_bRecvNetworkError))
            {
                ConsoleInput.AddText("Server Connection DisConnected!");
                this.ErrorReport(eERROR_CATEGORY.ERROR_WORLD_BATTLE, eERROR_ISSUE_B.LINK_ERROR, eERROR_PROCESS_B.RESTART);
                s_bRecvNetworkError = true;
                return false;
            }
            return true;
        }

        private void OnMatchingCompleteFailed()
        {
            ConsoleInput.AddText("Matching Imcomplete! addr");
            this.ErrorReport(eERROR_CATEGORY.ERROR_WORLD_BATTLE, eERROR_ISSUE_B.MATCHING_ERROR, eERROR_PROCESS_B.RESTART);
            s_bRecvNetworkError = true;
        }

        /// <summary>
        /// Drives battle time while m_bInGame holds. It first waits while the field is in WAIT
        /// state, then each fixed update picks a step speed, advances AbsTime toward Listener.MaxAT
        /// by one, and on every (10 + ReqNewestOfs)-th tick raises CLFC and sends the periodic
        /// requests. The loop ends only when m_bInGame becomes false, after which s_bOutJoinField
        /// is set.
        /// </summary>
        private IEnumerator Co_AtLoop()
        {
            uint uiCoHandler = this.WaitCoroutinePush();
            ConsoleInput.AddText("Start GameLoop & AbsTime...");
            CMapMan.AddLog(string.Format("Start AT Loop", new object[0]));
            while ((Listener.FieldState == FieldState.WAIT) && this.m_bInGame)
            {
                yield return new WaitForFixedUpdate();
            }
            while (this.m_bInGame)
            {
                // Fast-forward is used when CanRapid allows it and the server is more than two
                // frame counts ahead: with CLFC 5, HaveFC 8 speeds up, HaveFC 7 keeps the normal
                // step.
                if (this.CanRapid() && (Listener.HaveFC > (CFixTime.CLFC + 2)))
                {
                    CFixTime.FixedDeltaTime = CGameParam.Instance.Time.RapidFixedUpdateTime / CDebugParam.Instance.FastForwardFactor;
                }
                else
                {
                    CFixTime.FixedDeltaTime = 0.033332999795675278;
                    // Joining the field is allowed once the field is in GAME, or in WAIT with
                    // HaveFC at least 0, and the debug FakeJoinAT is either off (0 or less) or
                    // already reached by AbsTime.
                    if (((Listener.FieldState == FieldState.GAME) || ((Listener.FieldState == FieldState.WAIT) && (Listener.HaveFC >= 0))) && ((CDebugParam.Instance.FakeJoinAT <= 0) || (CDebugParam.Instance.FakeJoinAT <= CFixTime.AbsTime)))
                    {
                        s_bCanJoinField = true;
                    }
                }
                yield return new WaitForFixedUpdate();
                // A negative MaxAT or AbsTime equal to MaxAT means there is no newer server time
                // to advance into, so newer data is requested instead of ticking.
                if ((Listener.MaxAT < 0) || (CFixTime.AbsTime == Listener.MaxAT))
                {
                    this.SendRequestNewestUpdate();
                }
                else if (CFixTime.AbsTime < Listener.MaxAT)
                {
                    CFixTime.AbsTime = CFixTime.AbsTime + 1;
                    BattleLog.NextAT();
                    CMapMan.AddLog(string.Format("AT+1", new object[0]));
                    // With ReqNewestOfs 0 this fires at AbsTime 10, 20, 30 and so on, so CLFC
                    // rises once per 10 ticks; party moves are sent only while joined, fight gauge
                    // on every such tick.
                    if ((CFixTime.AbsTime % (10 + CDebugParam.Instance.ReqNewestOfs)) == 0)
                    {
                        CFixTime.CLFC++;
                        this.SendRequestNewestUpdate();
                        if (s_bInJoinField)
                        {
                            this.SendRequestMoveParty();
                        }
                        this.SendRequestFightGauge();
                    }
                }
                // Checked every iteration so a drop during battle is reported even while time is
                // not advancing; its return value is not used here.
                this.CheckConnection();
            }
            s_bOutJoinField = true;
            CMapMan.AddLog(string.Format("Stop AT Loop", new object[0]));
            ConsoleInput.AddText("Stop GameLoop & AbsTime!");
            this.WaitCoroutinePop(uiCoHandler);
        }

        /// <summary>
        /// Sends both teams' fight gauges as whole percentages every FightDamageSendIntervalFC
        /// frame counts; an interval of 0 or less turns it off and also avoids the modulo by zero.
        /// Each gauge is divided by the map's gauge HP, clamped to 0..1 and scaled, so 750 of 1000
        /// becomes 75; the byte cast drops any fraction.
        /// </summary>
        private void SendRequestFightGauge()
        {
            if (CGameParam.Instance.Gauge.FightDamageSendIntervalFC > 0)
            {
                if ((CFixTime.CLFC % CGameParam.Instance.Gauge.FightDamageSendIntervalFC) == 0)
                {
                    double dWestGaugePercent = Mathd.Clamp01(CMapMan.Instance.GetFightGauge(eTEAMID.WEST_TEAM) / CMenuMan.Instance.MapSetting.GetFightGaugeHP()) * 100.0;
                    double dEastGaugePercent = Mathd.Clamp01(CMapMan.Instance.GetFightGauge(eTEAMID.EAST_TEAM) / CMenuMan.Instance.MapSetting.GetFightGaugeHP()) * 100.0;
                    Listener.RequestFightGauge((short) CFixTime.CLFC, (byte) dWestGaugePercent, (byte) dEastGaugePercent);
                }
            }
        }

        /// <summary>
        /// While replaying nothing is sent; otherwise the battle log is serialized and sent with
        /// the assigned parties.
        /// </summary>
        private void SendRequestMoveParty()
        {
            if (!Instance.IsReplaying())
            {
                byte[] nouPacketArray = BattleLog.ConvertToBinary();
                Listener.RequestMoveParty(CMapMan.Instance.GetAssignedPartiesNotify(), nouPacketArray);
            }
        }

        /// <summary>
        /// Skipped under the NoRequestFC debug flag or during replay. Co_AtLoop may call this every
        /// fixed update while caught up, so a new request starts only when the listener's
        /// IsNoRequestedResponse check passes for PC_NEWEST_UPDATE.
        /// </summary>
        private void SendRequestNewestUpdate()
        {
            if (!(CDebugParam.Instance.NoRequestFC || Instance.IsReplaying()))
            {
                if (Listener.IsNoRequestedResponse(PacketCode.PC_NEWEST_UPDATE))
                {
                    // The (Action) cast is needed because a bare null would match both
                    // CoSendRequest overloads; it selects the variant with no error reporting.
                    base.StartCoroutine(this.CoSendRequest(new Func<PacketCode>(Listener.RequestNewestUpdate), (Action) null, null));
                }
            }
        }

        public void DebugLogDisplay()
        {
        }

        public void DumpBattleData(string sPartyID, string sDisplay)
        {
        }
    }
}
