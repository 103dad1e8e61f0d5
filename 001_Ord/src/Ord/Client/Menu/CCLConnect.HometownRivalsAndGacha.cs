/*
 * Runs the client's home-town network flows as coroutines on CCLConnect: advancing the tutorial
 * flag, a connect-then-disconnect check of the player data server, leaving a game, the main
 * home-town data load, rival follow lists and follow changes, and normal gacha info and draws.
 * Each long coroutine takes a handle from WaitCoroutinePush and releases it with WaitCoroutinePop.
 * It waits on each child coroutine by polling IsWaitCoroutine once per fixed update. The public
 * rival and gacha methods pass CoConnectAndRequest or CoConnectAndRequest2 a server address, a
 * success callback, two error callbacks and an array of RequestAction items. Results come back
 * through Listener properties, which the success callbacks copy into fields or into GUI parts
 * found under "MenuPanel".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Ord.Client;
using Ord.Client.Common;
using Ord.Client.Network;
using Ord.Client.PlayerData;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using UnityEngine;

namespace Ord.Client.Menu
{
	public partial class CCLConnect : CWrapBehaviour
	{
        //====================================================================================================
        #region [LOCAL]

        IEnumerator CoTutorialProgressUpdate( int no, ICLListener listener = null)
        {
            // The handle from WaitCoroutinePush has to be released with WaitCoroutinePop on every
            // exit, which is why the early yield break below pops it first.
            uint uiCoHandler = WaitCoroutinePush();

            eERROR_ISSUE_B      issue = eERROR_ISSUE_B.NONE;
            // The request coroutine receives this lambda, and any issue it is given is copied into
            // the local issue. That value is read only after the wait loop ends.
            Action<eERROR_ISSUE_B>  errorAction = (ei) =>
            {
                issue = ei;
            };

            // With no listener given, the connection's own Listener sends the request and is
            // passed to CoSendRequest.
            if (listener == null) listener = Listener;

            // The flag only moves forward, so asking for a step at or below the current one does
            // nothing. Example: with m_iTutorialState at 5, calls with no 3 or no 5 return at
            // once, while no 6 continues.
            if (m_iTutorialState >= no)
            {
                WaitCoroutinePop(uiCoHandler);
                yield break;
            }

            Debug.Log((eFIRST_LANCH_FLAG)m_iTutorialState + "----------------------------------------------" + (eFIRST_LANCH_FLAG)no);
            // The local state is raised before the request is sent. The switch below and any later
            // call already see the new step while the server update is pending, and also if it
            // fails.
            m_iTutorialState = no;

            // Only these steps touch the UI. GET_FIRST_GACHA and OPEKO_16_FINISH refresh the
            // home-town panel, the two battle mode steps re-check the battle mode info icon, and
            // OPEKO_15_FINISH re-checks the prize icon. Every other step goes straight to the
            // request.
            switch ((eFIRST_LANCH_FLAG)m_iTutorialState)
            {
                case eFIRST_LANCH_FLAG.GET_FIRST_GACHA:
                case eFIRST_LANCH_FLAG.OPEKO_16_FINISH:
                {
                    GameObject goHometown = CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown");
                    CHomeTown   comp = goHometown.GetComponent<CHomeTown>();
                    comp.SetCompHometown();
                    break;
                }
                case eFIRST_LANCH_FLAG.DISPLAY_BATTLE_MODE:
                case eFIRST_LANCH_FLAG.DISPLAY_BATTLE_MODE_INFO:
                    CTutorial.Instance.CheckIconBattleModeInfo();
                    break;
                case eFIRST_LANCH_FLAG.OPEKO_15_FINISH:
                    CTutorial.Instance.CheckIconPrize();
                    break;
            }

            // The server call is wrapped in a lambda and handed to CoSendRequest together with the
            // error lambda. This coroutine then polls the returned handle each fixed update until
            // the request coroutine is done.
            uint uiCoWait = StartFixedCoroutine(CoSendRequest(() => { return listener.RequestTutorialProgressUpdate(no); }, errorAction, listener));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            // On a failed update, the issue is stored in m_eErrorIssue and m_bConnectError is set.
            // The error is shown with the RESTART process only when a menu manager exists. The
            // connection is closed before the handle is released.
            if (issue != eERROR_ISSUE_B.NONE)
            {
                m_eErrorIssue = issue;
                m_bConnectError = true;

                if (CMenuMan.Instance != null)
                    ErrorDisplay(eERROR_CATEGORY.ERROR_CONNECTION, issue, eERROR_PROCESS_B.RESTART);

                uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
            }

            WaitCoroutinePop(uiCoHandler);
        }

        /// <summary>
        /// Connects to the player data server and, if that works, disconnects again at once without
        /// sending any request. The outcome is left in m_bConnectError and m_eErrorIssue for the
        /// caller to read.
        /// </summary>
        IEnumerator CoConnectCompFirstDownload()
        {
            uint uiCoHandler = WaitCoroutinePush();

            // Reset here so that a failure from an earlier flow is not read as this one's result.
            m_bConnectError = false;
            IsOnline = true;
            Listener.SetOnline(IsOnline);

            ConsoleInput.AddText("Connecting to Ord.PlayerDataServer...");
            uint uiCoWait = StartFixedCoroutine(CoConnectServer(Listener.PlayerDataServerAddress, m_sPlayerDataServer_ServiceName));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            // Listener.Connected after the connect coroutine is the only success test. On failure
            // the error is recorded but not displayed, and no disconnect is attempted.
            if (!Listener.Connected)
            {
                m_eErrorIssue = eERROR_ISSUE_B.CONECTION_ERROR;
                m_bConnectError = true;
                ConsoleInput.AddText("Connect Failed!");
            }
            else
            {
                ConsoleInput.AddText("Disconnecting from Ord.PlayerDataServer...");
                uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
            }

            WaitCoroutinePop(uiCoHandler);
            // IsOnline is cleared on both paths, after the handle has been released.
            IsOnline = false;
        }

        /// <summary>
        /// Ends the game field, then polls m_bWaitRestart each fixed update until it is true, and
        /// only then runs CoLeaveProcess. While the flag stays false, this coroutine and its handle
        /// stay open.
        /// </summary>
        IEnumerator CoWaitLeavingGame()
        {
            uint uiCoHandler = WaitCoroutinePush();

            EndGameField();
            while (!m_bWaitRestart) yield return new WaitForFixedUpdate();

            uint uiCoWait = StartFixedCoroutine(CoLeaveProcess());
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            WaitCoroutinePop(uiCoHandler);
        }

        /// <summary>
        /// Loads home-town data in stages: start the web API product list, connect to the player
        /// data server and send a batch of requests, wait for the web API, send the achievement
        /// update, then switch to the ranking server for the event ranking. Each later stage runs
        /// only when the earlier ones succeeded. Every failure path jumps to Through, so the handle
        /// is popped and IsOnline is cleared on all exits.
        /// </summary>
        IEnumerator CoConnectHometownInfoBase()
        {
            uint uiCoHandler = WaitCoroutinePush();

            eERROR_ISSUE_B      issue = eERROR_ISSUE_B.NONE;

            IsOnline = true;
            Listener.SetOnline(IsOnline);
            m_bConnectError = false;

            // errorAction serves the two single requests, the achievement update and the event
            // rank, and both write to the same issue variable. The event rank check still sees
            // only its own result, because that branch is reached only when the achievement step
            // left issue at NONE.
            Action<eERROR_ISSUE_B>  errorAction = (ei) =>
            {
                issue = ei;
            };

            eERROR_ISSUE_B[]        aryIssue = null;
            // The batch reports one issue per request as an array, which the loop after the batch
            // reads.
            Action<eERROR_ISSUE_B[]>    errorAction2 = (ei) =>
            {
                aryIssue = ei;
            };

            // Started before connecting, so the web API fetch can run while the player data
            // requests are sent. Its completion is awaited later by polling bConnecting.
            CWebAPIAccess.Instance.GetProductList(false, false, String.Empty, String.Empty);

            ConsoleInput.AddText("Connecting to Ord.PlayerDataServer...");
            uint uiCoWait = StartFixedCoroutine(CoConnectServer(Listener.PlayerDataServerAddress, m_sPlayerDataServer_ServiceName));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            if (!Listener.Connected)
            {
                ConsoleInput.AddText("Connect Failed!");
                m_bConnectError = true;
                ErrorDisplay(eERROR_CATEGORY.ERROR_HOME_TOWN, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RETURN_HOME_TOWN);
                goto Through;
            }

            // When InitialCheck returns false, CheckScore runs against the score data before the
            // score packet is built below.
            if (!m_cAchievementData.InitialCheck(m_cScoreData))
            {
                m_cAchievementData.CheckScore(m_cScoreData);
            }
            // A null packet marks the first-launch case, and the batch then leaves out the score
            // update. Otherwise the score update is sent fourth, right after the item box request.
            PlayerDataScore   scorepacket = m_cScoreData.GetPacket();

            Func<PacketCode>[]  aryReq;
            if (scorepacket != null)
            {
                aryReq = new Func<PacketCode>[]
                {
                    () => { return Listener.RequestPlayerData(); },
                    () => { return Listener.RequestChallengeInfo(); },
                    () => { return Listener.RequestItemboxList(0); },
                    () => { return Listener.RequestScoreUpdate(scorepacket); },
                    () => { return Listener.RequestNickName(); },
                    () => { return Listener.RequestCollection(); },
                    () => { return Listener.RequestUnitAura(); },
                    () => { return Listener.RequestItem(); },
                    () => { return Listener.RequestEventBattleOpenList(); },
                    () => { return Listener.RequestShopInfo(); },
                };
            }
            else
            {
                // 初回の場合
                aryReq = new Func<PacketCode>[]
                {
                    () => { return Listener.RequestPlayerData(); },
                    () => { return Listener.RequestChallengeInfo(); },
                    () => { return Listener.RequestItemboxList(0); },
                    () => { return Listener.RequestNickName(); },
                    () => { return Listener.RequestCollection(); },
                    () => { return Listener.RequestUnitAura(); },
                    () => { return Listener.RequestItem(); },
                    () => { return Listener.RequestEventBattleOpenList(); },
                    () => { return Listener.RequestShopInfo(); },
                };
            }

            // The responses fill Listener properties such as PlayerData, which the steps below
            // read.
            uiCoWait = StartFixedCoroutine(CoSendMultiRequest(aryReq, errorAction2));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            // Only the first failing entry is handled: the connection is closed, the issue is
            // shown with RETURN_HOME_TOWN, and the remaining entries are not looked at. Example:
            // the issues {NONE, NONE, X, Y} display X only.
            for (int i = 0; i < aryIssue.Length; ++i)
            {
                if (aryIssue[i] != eERROR_ISSUE_B.NONE)
                {
                    ErrorDisplay(eERROR_CATEGORY.ERROR_HOME_TOWN, aryIssue[i], eERROR_PROCESS_B.RETURN_HOME_TOWN);
                    m_bConnectError = true;

                    uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                    while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                    goto Through;
                }
            }

            // The server's login count is written into the score table under COUNT_ALL_SUM with
            // the LOGIN_COUNT key.
            ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eGENERAL_META.LOGIN_COUNT, Listener.PlayerData.cnt_login.Value);

            // エラーが発生した場合は通信を終了して戻る
            if (Listener.PlayerData != null && m_bConnectError)
            {
                goto Through;
            }

            #region [非同期実行コンテンツ取得]

            // 非同期コンテンツを取得
            while (CWebAPIAccess.Instance.bConnecting) yield return null;
            // A web API error closes the player data server connection, shows PLAYER_DATA_ERROR
            // and ends through Through.
            if (CWebAPIAccess.Instance.m_bError)
            {
                uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                m_bConnectError = true;

                ErrorDisplay(eERROR_CATEGORY.ERROR_HOME_TOWN, eERROR_ISSUE_B.PLAYER_DATA_ERROR, eERROR_PROCESS_B.RESTART);
                goto Through;
            }

            #endregion

            // The achievement update is sent only when GetPacket returns a packet. With none,
            // issue stays NONE and the flow moves straight on to the ranking server.
            PlayerDataAchievement achievementpacket = m_cAchievementData.GetPacket();

            if (achievementpacket != null)
            {
            uiCoWait = StartFixedCoroutine(CoSendRequest(() => { return Listener.RequestAchievementUpdate(achievementpacket); }, errorAction));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
            }
            if (issue != eERROR_ISSUE_B.NONE)
            {
                uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                m_bConnectError = true;

                ErrorDisplay(eERROR_CATEGORY.ERROR_HOME_TOWN, issue, eERROR_PROCESS_B.RESTART);
            }
            else
            {
                // Only one server connection is used at a time here, so the player data connection
                // is closed before the ranking server is opened.
                ConsoleInput.AddText("Disconnecting from Ord.PlayerDataServer...");
                uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

                uiCoWait = StartFixedCoroutine(CoConnectServer(Listener.RankingServerAddress, Listener.RankingServerName));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

                // A failed ranking connection shows CONECTION_ERROR with RESTART and ends the flow
                // without sending the event rank request.
                if (!Listener.Connected)
                {
                    CLogMan.Log<string>("Connect Failed!");
                    ErrorDisplay(eERROR_CATEGORY.ERROR_HOME_TOWN, eERROR_ISSUE_B.CONECTION_ERROR, eERROR_PROCESS_B.RESTART);

                }
                else
                {
                    int[] no = new int[2];
                    no[0] = 1;
                    no[1] = 0;

                    uiCoWait = StartFixedCoroutine(CoSendRequest(() => { return Listener.RequestEventRank(no); }, errorAction));
                    while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

                    // The ranking connection is closed on either outcome. Only the failure path
                    // also sets m_bConnectError and shows the issue with RESTART.
                    if (issue != eERROR_ISSUE_B.NONE)
                    {
                        uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                        while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                        m_bConnectError = true;

                        ErrorDisplay(eERROR_CATEGORY.ERROR_HOME_TOWN, issue, eERROR_PROCESS_B.RESTART);
                    }
                    else
                    {
                        uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                        while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                    }
                }
            }

        // Reached both by falling through after the ranking step and by every goto, so this is the
        // single exit that releases the handle.
        Through:
            // エラー発生時はここに来る
            WaitCoroutinePop(uiCoHandler);
            IsOnline = false;
        }

        /// <summary>
        /// Fetches the next page of one rival list from the friend server, starting at offset. The
        /// entries are appended to the follow list panel's m_ExpandRivalDataList instead of
        /// replacing what is already there.
        /// </summary>
        public void ExpandRivalList( ePlayerPageMode mode , int offset)
        {
            // This default is used only for modes outside the switch, where successAction is also
            // cleared. In that case the connect coroutine gets a one-element array holding null
            // and no success callback.
            RequestAction [] actionRequests;    // リクエスト動作
            actionRequests = new RequestAction[] { null };

            Action successAction = () =>
            {
                // A new CRivalDataManager is built on each success to turn the packet list in
                // Listener.RivalList into CRivalData entries.
                CRivalDataManager rdm = new CRivalDataManager();
                rdm.SetPacketFollowList(Listener.RivalList);
                // Any exception while finding the panel or appending entries, such as a missing
                // GUI part, is caught and shown as UNKNOWN_ERROR with DELETE_WINDOW instead of
                // leaving the callback.
                try
                {
                    foreach (CRivalData i in rdm.FollowList)
                    {
                        CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().m_ExpandRivalDataList.Add(i);
                    }
                }
                catch
                {
                    ErrorDisplay(eERROR_CATEGORY.ERROR_RIVAL, eERROR_ISSUE_B.UNKNOWN_ERROR, eERROR_PROCESS_B.DELETE_WINDOW);
                }
            };

            switch (mode)
            {
                case ePlayerPageMode.FOLLOWS:
                    actionRequests = new[] { 
                        new RequestAction(() => { return Listener.RequestRivalList(eRivalStatus.FOLLOW, offset); },null )
                    };
                    break;
                case ePlayerPageMode.FOLLOWER:
                    actionRequests = new[] { 
                        new RequestAction(() => { return Listener.RequestRivalList((eRivalStatus.FOLLOWER), offset); } ,null )
                    };
                    break;
                case ePlayerPageMode.BLACK:
                    actionRequests = new[] { 
                        new RequestAction(() => { return Listener.RequestRivalList((eRivalStatus.BLACK), offset); },null )
                    };
                    break;
                default:
                    successAction = null;
                    break;
            }

            // Both error callbacks go to ErrorDisplay_HomeTown under ERROR_RIVAL.
            StartCoroutine(CoConnectAndRequest(
                Listener.FriendServerAddress, Listener.FriendServerName,
                successAction
                  , eERROR_CATEGORY.ERROR_RIVAL
                  , ErrorDisplay_HomeTown, ErrorDisplay_HomeTown
                  , actionRequests));
        }

        /// <summary>
        /// Reloads the rival counts and, for the three list modes, the first page of the chosen
        /// list at offset 0. It then refreshes the rival icon, the follow list panel and two score
        /// maximums.
        /// </summary>
        public void FollowCheck(ePlayerPageMode mode)
        {
            RequestAction [] actionRequests;    // リクエスト動作
            // Any mode not matched below keeps this default and requests only the counts.
            actionRequests = new [] { new RequestAction(() => { return Listener.RequestRivalCount(); }, null) };

            switch (mode)
            {
                case ePlayerPageMode.FOLLOWS:
                    actionRequests = new[] { 
                        new RequestAction(() => { return Listener.RequestRivalCount(); }, null), 
                        new RequestAction(()=>{ return Listener.RequestRivalList(eRivalStatus.FOLLOW,0);},null )
                    };
                    break;
                case ePlayerPageMode.FOLLOWER:
                    actionRequests = new[] { 
                        new RequestAction(() => { return Listener.RequestRivalCount(); }, null), 
                        new RequestAction(()=>{ return Listener.RequestRivalList((eRivalStatus.FOLLOWER),0);},null )
                    };
                    break;
                case ePlayerPageMode.BLACK:
                    actionRequests = new[] { 
                        new RequestAction(() => { return Listener.RequestRivalCount(); }, null), 
                        new RequestAction(()=>{ return Listener.RequestRivalList((eRivalStatus.BLACK),0);},null )
                    };
                    break;
            }

            StartCoroutine(CoConnectAndRequest(
                Listener.FriendServerAddress, Listener.FriendServerName,
                    () =>
                    {
                        // The follow count on the rival icon is always updated, and again in
                        // FOLLOWS mode; the follower number is given the follower count in
                        // FOLLOWER mode; BLACK mode leaves it alone.
                        CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowNum(Listener.FollowCount);
                        switch (mode)
                        {
                            case ePlayerPageMode.FOLLOWS:
                                CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().nowListNum = Listener.FollowCount;
                                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowNum(Listener.FollowCount);
                                break;
                            case ePlayerPageMode.FOLLOWER:
                                CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().nowListNum = Listener.FollowerCount;
                                CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().SetFollowerNum(Listener.FollowerCount);
                                break;
                            case ePlayerPageMode.BLACK:
                                CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().nowListNum = Listener.BlackCount;
                                break;
                        }
                        // This holds exactly for the modes that requested a list, so entries are
                        // appended only when this call fetched RivalList. They are added to the
                        // panel's existing m_RivalDataList without clearing it, and nothing is
                        // added while that list is null.
                        if (mode == ePlayerPageMode.FOLLOWS ||
                            mode == ePlayerPageMode.FOLLOWER ||
                            mode == ePlayerPageMode.BLACK)
                        {
                            CRivalDataManager rdm = new CRivalDataManager();
                            rdm.SetPacketFollowList(Listener.RivalList);
                            if (CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().m_RivalDataList != null)
                            {
                                foreach (CRivalData i in rdm.FollowList)
                                {
                                    CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().m_RivalDataList.Add(i);
                                }
                            }
                        }
                        CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().OnFollowerCheckEnd();

                        // Both scores work as high-water marks: each is raised to the current
                        // count but never lowered. Example: LIMIT_PARTY at 3 with FollowCount 5
                        // becomes 5, and a later FollowCount of 2 leaves it at 5.
                        if (ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eGENERAL_META.LIMIT_PARTY) < Listener.FollowCount)
                        {
                            ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eGENERAL_META.LIMIT_PARTY, Listener.FollowCount);
                        }
                        if (ScoreData.GetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eGENERAL_META.LIMIT_FIND_PARTY) < Listener.FollowerCount)
                        {
                            ScoreData.SetScore(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eGENERAL_META.LIMIT_FIND_PARTY, Listener.FollowerCount);
                        }

                    }
                , eERROR_CATEGORY.ERROR_RIVAL
                , ErrorDisplay_HomeTown, ErrorDisplay_HomeTown
                , actionRequests));
        }

        /// <summary>
        /// Sets the rival with this id to FOLLOW on the friend server. On success it marks the
        /// player page as followed and adds one to the follow counts on the rival icon and the
        /// follow list, without fetching the counts again.
        /// </summary>
        public void FollowRequest(int id)
        {
            CLogMan.Log<string>("FollowRequest");
            StartCoroutine(CoConnectAndRequest(
                Listener.FriendServerAddress, Listener.FriendServerName,
                () =>
                {
                    CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().bFollow = true;
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().AddFollowNum(1);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().AddFollowNum(1);
                }
                , eERROR_CATEGORY.ERROR_RIVAL
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { ErrorDisplay_HomeTown(cate, issue); }
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { ErrorDisplay_HomeTown(cate, issue); }
                , new[] {
                    new RequestAction(()=>{ return Listener.RequestRivalUpdate(id,eRivalStatus.FOLLOW);},null)
                }));
        }

        /// <summary>
        /// The reverse of FollowRequest: status NONE is sent, and on success the same counters go
        /// down by one and bFollow is cleared.
        /// </summary>
        public void UnFollowRequest( int id )
        {
            CLogMan.Log<string>("UnFollowRequest");
            StartCoroutine(CoConnectAndRequest(
                Listener.FriendServerAddress, Listener.FriendServerName,
                () =>
                {
                    CMenuMan.Instance.GetGUIParts("MenuPanel/PlayerPage").GetComponent<CHomeTown_PlayerPage>().bFollow = false;
                    CMenuMan.Instance.GetGUIParts("MenuPanel/HomeTown/UI_RivalIcon").GetComponent<CRivalIcon>().AddFollowNum(-1);
                    CMenuMan.Instance.GetGUIParts("MenuPanel/Rival_FollowList").GetComponent<CRivalFollowList>().AddFollowNum(-1);
                }
                , eERROR_CATEGORY.ERROR_RIVAL
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { ErrorDisplay_HomeTown(cate, issue); }
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { ErrorDisplay_HomeTown(cate, issue); }
                , new[] {
                    new RequestAction(()=>{ return Listener.RequestRivalUpdate(id,eRivalStatus.NONE);},null)
                }));
        }

        /// <summary>
        /// BlackRequest, WhiteRequest and the _Simple methods each send one status change through
        /// RivalUpdate_Simple and update no UI on success. UnFollowRequest_Simple and WhiteRequest
        /// both send NONE, so they issue the same request.
        /// </summary>
        public void BlackRequest( int id )
        {
            RivalUpdate_Simple(id, eRivalStatus.BLACK);
        }

        public void FollowRequest_Simple(int id)
        {
            RivalUpdate_Simple(id, eRivalStatus.FOLLOW);
        }

        public void UnFollowRequest_Simple( int id )
        {
            RivalUpdate_Simple(id, eRivalStatus.NONE);
        }

        public void WhiteRequest(int id)
        {
            RivalUpdate_Simple(id, eRivalStatus.NONE);
        }

        /// <summary>
        /// Unlike the calls above, this goes through CoConnectAndRequest2 and sends via Listener2,
        /// with no success callback. Errors still go to ErrorDisplay_HomeTown under ERROR_RIVAL.
        /// </summary>
        private void RivalUpdate_Simple( int id, eRivalStatus status )
        {
            StartCoroutine(CoConnectAndRequest2(
                Listener.FriendServerAddress, Listener.FriendServerName,
                null
                , eERROR_CATEGORY.ERROR_RIVAL
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { ErrorDisplay_HomeTown(cate, issue); }
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { ErrorDisplay_HomeTown(cate, issue); }
                , new[] {
                    new RequestAction(()=>{ return Listener2.RequestRivalUpdate(id,status);},null)
                }));
        }

        /// <summary>
        /// Fetches normal gacha info from the player data server, caches it in m_NormalGachaInfo,
        /// then calls the prize screen back with true. Both error callbacks clear the cache, call
        /// back with false, and then show the error.
        /// </summary>
        public void GetNormalGachaInfo()
        {
            StartCoroutine(CoConnectAndRequest(
                            Listener.PlayerDataServerAddress, m_sPlayerDataServer_ServiceName,
                () =>
                {
                    this.m_NormalGachaInfo = Listener.NormalGachaInfo;
                    CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(true);
                }
                , eERROR_CATEGORY.ERROR_PRIZE
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { 
                    this.m_NormalGachaInfo = null; 
                    CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(false); 
                    ErrorDisplay_HomeTown(cate, issue); 
                }
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { 
                    this.m_NormalGachaInfo = null; 
                    CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(false); 
                    ErrorDisplay_HomeTown(cate, issue); 
                }
                , new[] {
                    new RequestAction(()=>{ return Listener.RequestNormalGachaInfo();},null)
                }));
        }
        /// <summary>
        /// Answers from the cache when m_NormalGachaInfo is set and goes to the server only when it
        /// is null. A cached value is therefore not refreshed through this method; it changes only
        /// when GetNormalGachaInfo runs again.
        /// </summary>
        public void GetNormalGachaInfo_Eco()
        {
            if (this.m_NormalGachaInfo != null)
            {
                CHomeTown_Prize.s_instance.CallBack_GetNormalGashaInfo(true);
            }
            else
            {
                GetNormalGachaInfo();
            }

        }

        /// <summary>
        /// Sends a normal gacha draw with count and stores Listener.ResultOfNormalGacha in
        /// m_ResultOfNormalGacha before calling the prize screen back with true. On error the
        /// screen gets false before the error is shown, and the stored result is left unchanged.
        /// </summary>
        public void RequestNormalGacha(int count)
        {
            StartCoroutine(CoConnectAndRequest(
                            Listener.PlayerDataServerAddress, m_sPlayerDataServer_ServiceName,
                () =>
                {
                    this.m_ResultOfNormalGacha = Listener.ResultOfNormalGacha;
                    CHomeTown_Prize.s_instance.CallBack_Result_Gacha(true);
                }
                , eERROR_CATEGORY.ERROR_PRIZE
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { CHomeTown_Prize.s_instance.CallBack_Result_Gacha(false); ErrorDisplay_HomeTown(cate, issue); }
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { CHomeTown_Prize.s_instance.CallBack_Result_Gacha(false); ErrorDisplay_HomeTown(cate, issue); }
                , new[] {
                    new RequestAction(()=>{ return Listener.RequestNormalGacha(count);},null)
                }));
        }

        /// <summary>
        /// Like the overload above, but it also passes gachaID and lists a second action after the
        /// draw request: the CoTutorialProgressUpdate iterator for GET_FIRST_GACHA. As a C#
        /// iterator, its body runs only when it is enumerated. Because it returns at once when the
        /// flag is already at or past GET_FIRST_GACHA, repeated draws advance the tutorial only
        /// once.
        /// </summary>
        public void RequestNormalGacha(int count, int gachaID)
        {
            StartCoroutine(CoConnectAndRequest(
                            Listener.PlayerDataServerAddress, m_sPlayerDataServer_ServiceName,
                () =>
                {
                    this.m_ResultOfNormalGacha = Listener.ResultOfNormalGacha;
                    CHomeTown_Prize.s_instance.CallBack_Result_Gacha(true);
                }
                , eERROR_CATEGORY.ERROR_PRIZE
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { CHomeTown_Prize.s_instance.CallBack_Result_Gacha(false); ErrorDisplay_HomeTown(cate, issue); }
                , (eERROR_CATEGORY cate, eERROR_ISSUE_B issue) => { CHomeTown_Prize.s_instance.CallBack_Result_Gacha(false); ErrorDisplay_HomeTown(cate, issue); }
                , new[] {
                    new RequestAction(()=>{ return Listener.RequestNormalGacha(count, gachaID);},null),
                    new RequestAction(CoTutorialProgressUpdate((int)eFIRST_LANCH_FLAG.GET_FIRST_GACHA), true)
                }));
        }

        #endregion
    }
}
