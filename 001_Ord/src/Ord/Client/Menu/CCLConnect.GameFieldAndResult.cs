/*
 * Runs a client's stay on a game field as a chain of Unity coroutines. CoGameFieldProcess joins
 * the anteroom, seeds the shared random generator, loads the battle map and syncs with the field's
 * current state. It then joins the field, waits for the game loop to end and starts
 * CoResultProcess. CoResultProcess submits the result, waits for the server's result event, pushes
 * score updates, then starts either CoLeaveProcess or CoUpdateRestartTime. Each server call goes
 * through StartFixedCoroutine(CoSendRequest(...)) and is polled with IsWaitCoroutine once per
 * fixed update, while the flags m_bInGame, m_bWaitRestart, m_bLeaving and IsOnline coordinate the
 * coroutines.
 */
using System;
using System.Collections;

using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ord.Client.Battle;
using Ord.Client.Network;
using Ord.Client.PlayerData;
using Ord.Client.Sound;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Common.PlayerData;

using UnityEngine;

namespace Ord.Client.Menu
{
    public partial class CCLConnect : CWrapBehaviour
    {
        private IEnumerator CoGameFieldProcess()
        {
            // The handle from WaitCoroutinePush is passed to WaitCoroutinePop at the end, and
            // every goto in this method targets the labels just before that pop, so each exit path
            // runs it.
            uint uiCoHandler = WaitCoroutinePush();
            IsOnline = true;

            // Used for requests whose failure should abort the whole flow; it hands this class and
            // method name to Act_ErrorExit.
            Action errorAction = () =>
            {
                Act_ErrorExit(string.Format("{0}:{1}", this.GetType().Name, MethodBase.GetCurrentMethod().Name));
            };

            // bError and issue are captured by the lambdas below, so a callback run inside
            // CoSendRequest can record a failure that this coroutine reads once the wait loop
            // ends.
            bool bError = false;
            eERROR_ISSUE_B issue = eERROR_ISSUE_B.NONE;
            Action setErrorOn = () =>
            {
                bError = true;
            };

            // These flags are reset before anything waits. m_bInGame is polled later to detect the
            // game ending during fast-forward or while waiting to start, and m_bWaitRestart is
            // read by CoLeaveProcess and CoUpdateRestartTime.
            m_bInGame = true;
            m_bWaitRestart = false;
            m_bIsForceEnd = false;
            CSect_BattleResultBase.isSkipResult = false;
            ConsoleInput.AddText("CoGameFieldProcess isSkipResult false");


            // In replay mode the anteroom join and troop copy are skipped entirely, so m_TroopData
            // is not reassigned here.
            if (!IsReplaying())
            {
                ConsoleInput.AddText("Join Anteroom...");
                // The callback stores the returned issue and marks failure for anything other than
                // NONE, so the code after the wait can branch on the specific issue.
                uint uiCoWait = StartFixedCoroutine(CoSendRequest(Listener.RequestAnteJoin,
                                                                 (i) =>
                                                                 {
                                                                     issue = i;
                                                                     if (i != eERROR_ISSUE_B.NONE) setErrorOn();
                                                                 }));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                // On a failed anteroom join the client disconnects and restarts matching through
                // ConnectEntryBattle instead of continuing. For EVENT_CLOSED_ERROR it first sends
                // a field leave request.
                if (bError)
                {
                    ConsoleInput.AddText("Join Anteroom Failed. Retry Matching... ");

                    if (issue == eERROR_ISSUE_B.EVENT_CLOSED_ERROR)
                    {
                        uiCoWait = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldLeave));
                        while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                    }

                    {
                        uint uiCoWait3 = StartFixedCoroutine(CoDisconnectServer());
                        while (IsWaitCoroutine(uiCoWait3)) yield return new WaitForFixedUpdate();
                    }
                    ConnectEntryBattle();
                    goto GAMELOOP_COMPLETE;
                }

                // Each packet troop is wrapped in a new COneTroopData at the same index as in
                // Listener.BattleTroops. When BattleTroops is null, m_TroopData is left as it was.
                if (Listener.BattleTroops != null)
                {
                    m_TroopData = new COneTroopData<COneUnitData>[Listener.BattleTroops.Length];
                    for (int i = 0; i < Listener.BattleTroops.Length; i++)
                    {
                        COneTroopData<COneUnitData> cTroop = new COneTroopData<COneUnitData>();
                        cTroop.SetPacket(Listener.BattleTroops[i]);
                        m_TroopData[i] = cTroop;
                    }
                }
            }

            //Map Load------------------------------------------------------
            int iSeed = Listener.FieldRandomSeed;//Randomseed Start
            // A positive debug seed replaces the server seed. With NoRandom set, the debug value
            // is used even when it is zero or negative, e.g. DummyRandomSeed 0 with NoRandom true
            // gives a seed of 0.
            if (CDebugParam.Instance.DummyRandomSeed > 0 || CDebugParam.Instance.NoRandom)
            {
                iSeed = CDebugParam.Instance.DummyRandomSeed;
            }
            // The int seed is cast to uint, keeping its bit pattern, e.g. -1 becomes 4294967295.
            CMath.SetRandomSeed((uint)iSeed);//RandomSeed Start

            // Quests and training battles skip map loading entirely.
            if (!CMenuMan.Instance.IsQuest() && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING)
            {
                // There are two loading paths. Without a CSceneMerger, the map and facility scenes
                // come from asset bundles. With one, the merger's map is reloaded through
                // CMenuMan.
                if (CSceneMerger.Instance == null)
                {
                    // Cleared before the bundle load is requested. LoadResult sets it true when
                    // the load finishes, which ends the wait loop below.
                    m_bMapLoadComp = false;
                    ConsoleInput.AddText("MAPID:" + Listener.MapID);
                    //マップ
                    Destroy(CMenuMan.Instance.MapRoot);
                    Destroy(CMenuMan.Instance.FacilityRoot);
                    CMenuMan.Instance.MapLoadReset();

                    //マップ情報取得------------------------------------------
                    //取得--------------------------------------------------
                    if (CStartUp.Instance.m_iMapNo != -1)
                    {
                        // A map number set on CStartUp, meaning anything other than -1, takes
                        // priority over the server's MapID.
                        MMapMaster.Instance.TryGetMasterData(CStartUp.Instance.m_iMapNo, out CMapInfo.Instance.m_MapData);
                    }
                    else
                    {
                        MMapMaster.Instance.TryGetMasterData(Listener.MapID, out CMapInfo.Instance.m_MapData);
                    }

                    // When no master data is found, the client disconnects, shows a data-read
                    // error with a restart process, and ends the session.
                    if (CMapInfo.Instance.m_MapData == null)
                    {
                        uint uiCoWait3 = StartFixedCoroutine(CoDisconnectServer());
                        while (IsWaitCoroutine(uiCoWait3)) yield return new WaitForFixedUpdate();
                        ErrorDisplay(eERROR_CATEGORY.ERROR_COMMON, eERROR_ISSUE_B.DATA_READ_ERROR,
                                     eERROR_PROCESS_B.RESTART);
                        Debug.Log("No MapID");
                        ConsoleInput.AddText("No MapID");

                        goto GAMELOOP_COMPLETE;
                    }
                    string sFacilitysceneName = CMapInfo.Instance.m_MapData.Id_facility;

                    // Only the part after the last slash is kept as the scene name, e.g.
                    // "a/b/Field01" becomes "Field01". A value with no slash is used as is.
                    int iEnd = sFacilitysceneName.LastIndexOf("/");
                    if (iEnd != -1)
                    {
                        sFacilitysceneName = sFacilitysceneName.Remove(0, iEnd + 1);
                    }

                    string sMapSceneName = CMapInfo.Instance.m_MapData.Id_map;

                    iEnd = sMapSceneName.LastIndexOf("/");
                    if (iEnd != -1)
                    {
                        sMapSceneName = sMapSceneName.Remove(0, iEnd + 1);
                    }
                    CMapInfo.Instance.m_MapName = sMapSceneName;

                    // LoadResult is the completion callback. It sets both m_bMapLoadComp and
                    // m_bMapLoad.
                    CAssetBundleManager.Instance.AssetBundleBattleSceneLoad(sFacilitysceneName, sMapSceneName, LoadResult);

                    while (!m_bMapLoadComp)
                    {
                        yield return new WaitForFixedUpdate();
                    }
                    // After the completion flag turns true, one more fixed update passes before
                    // the load result is checked.
                    yield return new WaitForFixedUpdate();

                    // m_bMapLoad holds the success flag the callback received. False leads to the
                    // same disconnect-and-error path as a missing map.
                    if (!m_bMapLoad)
                    {
                        uint uiCoWait3 = StartFixedCoroutine(CoDisconnectServer());
                        while (IsWaitCoroutine(uiCoWait3)) yield return new WaitForFixedUpdate();
                        ErrorDisplay(eERROR_CATEGORY.ERROR_COMMON, eERROR_ISSUE_B.DATA_READ_ERROR,
                                     eERROR_PROCESS_B.RESTART);
                        Debug.Log("MapLoadError");
                        ConsoleInput.AddText("MapLoadError");
                        goto GAMELOOP_COMPLETE;
                    }
                }
                else
                {
                    //CSceneMergerを使わないモード
                    //マップIDが変化していればアンロードを行う

                    m_bMapLoadComp = false;

                    int iMapID = Listener.MapID;
                    // IDs below 2 count as invalid, and the merger's current map is used instead.
                    // A valid server ID is replaced by a debug WorldBattleMapID of 2 or more.
                    // Example: server 1 and merger 5 give 5, while server 7 with debug 3 gives 3.
                    if (iMapID < 2)
                    {
                        iMapID = CSceneMerger.Instance.CurrentMapID;
                    }
                    else if (CDebugParam.Instance.WorldBattleMapID >= 2)
                    {
                        iMapID = CDebugParam.Instance.WorldBattleMapID;
                    }

                    // When no valid ID is found, the coroutine logs the value and then yields
                    // every fixed update indefinitely without going further.
                    if (iMapID < 2)
                    {
                        ConsoleInput.AddText("正常なマップIDを得られませんでした。" + iMapID);

                        while (true)
                        {
                            yield return new WaitForFixedUpdate();
                        }
                    }

                    // ReloadMap is followed by polling IsLoadingMap. m_bMapLoadComp is then set
                    // directly, because this path uses no completion callback.
                    CMenuMan.Instance.ReloadMap(iMapID, 0.3f, true);

                    while (CMenuMan.Instance.IsLoadingMap())
                    {
                        yield return new WaitForFixedUpdate();
                    }

                    m_bMapLoadComp = true;
                }
            }

            // Applies the saved BGM, SE and voice volumes once any loading is done.
            CSoundMan.SetVolume(CLocalSaveData.m_SaveData.Option.BGMVolume,
                                CLocalSaveData.m_SaveData.Option.SEVolume,
                                CLocalSaveData.m_SaveData.Option.VoiceVolume);

            // A force end raised during loading sends the client back to the battle world section
            // with a restart pending, instead of joining.
            if (IsForceEnd())
            {
                m_bWaitRestart = true;
                CMenuMan.Instance.ChangeSect("CSect_BattleWorld");
            }
            else
            {
                // These static flags are reset before Co_AtLoop starts. s_bCanJoinField gates
                // fast-forward completion, and s_bOutJoinField is polled further down to detect
                // the end of the game loop.
                s_bCanJoinField = false;
                s_bInJoinField = false;
                s_bOutJoinField = false;
                s_bFastForwarding = false;
                s_bInputSafety = false;

                StartCoroutine(Co_AtLoop());

                // How the client joins depends on the field's current state. WAIT joins a field
                // that has not started, GAME catches up by fast-forwarding, and RESULT waits for
                // the result phase to pass. Any other state matches no case here.
                switch (Listener.FieldState)
                {
                    case FieldState.WAIT:
                        ConsoleInput.AddText("Field is Free!");

                        // Outside replays the battle member list is requested, and a failure
                        // aborts through errorAction.
                        if (!Instance.IsReplaying())
                        {
                            uint uiCoWait2 = StartFixedCoroutine(CoSendRequest(Listener.RequestBattleMember, errorAction));
                            while (IsWaitCoroutine(uiCoWait2)) yield return new WaitForFixedUpdate();
                        }

                        s_bInputSafety = true;
                        break;

                    case FieldState.GAME:
                        ConsoleInput.AddText("Fast-forwarding...");

                        if (!Instance.IsReplaying())
                        {
                            uint uiCoWait2 = StartFixedCoroutine(CoSendRequest(Listener.RequestBattleMember, errorAction));
                            while (IsWaitCoroutine(uiCoWait2)) yield return new WaitForFixedUpdate();
                        }

                        // s_bCanJoinField may already be set after the member request. If it is
                        // not, CoFastForwarding runs and this loop waits for the flag, leaving
                        // early to the battle world section if m_bInGame turns false.
                        if (!s_bCanJoinField)
                        {
                            s_bFastForwarding = true;
                            StartCoroutine(CoFastForwarding());
                            while (!s_bCanJoinField)
                            {
                                yield return new WaitForFixedUpdate();
                                if (!m_bInGame)
                                {
                                    ConsoleInput.AddText("GameEnd! Fast-forward ImComplete!");
                                    m_bWaitRestart = true;
                                    s_bFastForwarding = false;
                                    CMenuMan.Instance.ChangeSect("CSect_BattleWorld");
                                    goto GAMELOOP_COMPLETE;
                                }

                                // A force end during catch-up calls EndGameField, and the loop
                                // keeps waiting on s_bCanJoinField or m_bInGame.
                                if (IsForceEnd()) EndGameField();
                            }
                            s_bFastForwarding = false;
                        }

                        ConsoleInput.AddText("Fast-forward Complete!");
                        break;

                    case FieldState.RESULT:
                        ConsoleInput.AddText("Wait Result Phase...");
                        // Requests the field state repeatedly until it leaves RESULT, with no
                        // pause between requests beyond each request's own wait.
                        while (Listener.FieldState == FieldState.RESULT)
                        {
                            uint uiCoWait2 = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldState, errorAction));
                            while (IsWaitCoroutine(uiCoWait2)) yield return new WaitForFixedUpdate();
                        }

                        if (!Instance.IsReplaying())
                        {
                            uint uiCoWait2 = StartFixedCoroutine(CoSendRequest(Listener.RequestBattleMember, errorAction));
                            while (IsWaitCoroutine(uiCoWait2)) yield return new WaitForFixedUpdate();
                        }

                        ConsoleInput.AddText("Result Phase Complete!");
                        // Clears any force-end flag raised while the result phase was passing.
                        m_bIsForceEnd = false;
                        s_bInputSafety = true;
                        break;
                }

                ConsoleInput.AddText("Join Field...");
                {
                    // setErrorOn marks failure, which is read right after the wait.
                    uint uiCoWait = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldJoin, setErrorOn));
                    while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                }

                // A failed field join returns to the battle world section with a restart pending.
                // L_END and GAMELOOP_COMPLETE mark the same point.
                if (bError)
                {
                    ConsoleInput.AddText("Join Failed");
                    m_bWaitRestart = true;
                    CMenuMan.Instance.ChangeSect("CSect_BattleWorld");
                    goto L_END;
                }

                ConsoleInput.AddText("Join Success");

                //Score追加
                ScoreData.DailyScore.SetData(
                    Listener.ResFieldJoin.list_challenge_id, Listener.ResFieldJoin.list_daily_count);

                ConsoleInput.AddText("Wait for game start...");
                // While the field stays in WAIT, its state is re-requested every 30 fixed updates
                // plus the request time, which is 0.6 s of waiting at a 0.02 s fixed step. If
                // m_bInGame turns false in that time, the session ends.
                while (Listener.FieldState == FieldState.WAIT)
                {
                    for (int i = 0; i < 30; i++) yield return new WaitForFixedUpdate();
                    if (!m_bInGame)
                    {
                        goto GAMELOOP_COMPLETE;
                    }
                    uint uiCoWait2 = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldState));
                    while (IsWaitCoroutine(uiCoWait2)) yield return new WaitForFixedUpdate();
                }

                // For non-quest, non-training battles, the controller is told the battle started.
                // It gets a scene category for WORLD or EVENT mode, and a map name taken from the
                // merger's map data or from the area-name text of the loaded map.
                if (!CMenuMan.Instance.IsQuest() && CMenuMan.Instance.BattleMode != eBATTLEMODE.TRAINING)
                {
                    CLobiRecController.Instance.OnBattleStart();
                    switch (CMenuMan.Instance.BattleMode)
                    {
                        case eBATTLEMODE.WORLD:
                            CLobiRecController.Instance.Meta.AddScene(eLobiCategory.GODGAME);
                            break;
                        case eBATTLEMODE.EVENT:
                            CLobiRecController.Instance.Meta.AddScene(eLobiCategory.EVENT);
                            break;
                    }

                    string sMapName;
                    if (CSceneMerger.Instance != null)
                    {
                        // With a merger present, its current map data supplies the name directly.
                        sMapName = CSceneMerger.Instance.CurrentMapData.m_sMapName;
                    }
                    else
                    {
                        sMapName = TextManager.Instance.GetText(eTEXT.AREA_NAME, (int)CMapInfo.Instance.m_MapData.Name_map);
                    }
                    CLobiRecController.Instance.Meta.SetMapName(sMapName);
                }

                // s_bInJoinField marks the client as inside the field. This coroutine then idles
                // until s_bOutJoinField is set, and only after that hands over to CoResultProcess.
                ConsoleInput.AddText("Game Loop...");
                s_bInJoinField = true;
                while (!s_bOutJoinField) yield return new WaitForFixedUpdate();

                StartCoroutine(CoResultProcess());
            }
        L_END:
            GAMELOOP_COMPLETE:
            WaitCoroutinePop(uiCoHandler);
            // IsOnline stays true only when no join error occurred, the listener is still
            // connected, and IsNetworkError is false.
            if (bError || !Listener.Connected || IsNetworkError()) IsOnline = false;
        }

        /// <summary>
        /// Completion and success are stored separately, so the waiter in CoGameFieldProcess can
        /// tell a finished-but-failed load from one still running.
        /// </summary>
        public void LoadResult(bool flg)
        {
            Debug.Log("MapLoadResult = " + flg);

            m_bMapLoadComp = true;
            m_bMapLoad = flg;
        }

        /// <summary>
        /// 結果受け取り
        /// </summary>
        /// <returns></returns>
        private IEnumerator CoResultProcess()
        {
            // Submits this client's result, waits for EV_RESULT, and then chooses between leaving
            // the field and waiting for a restart. Every exit pops the handle pushed here.
            uint uiCoHandler = WaitCoroutinePush();
            IsOnline = true;

            //ネットを使っているかどうか

            if ((m_bLeaving || CMenuMan.Instance.IsQuest() || CMenuMan.Instance.BattleMode == eBATTLEMODE.TRAINING) && !Listener.IsInJoinPlayer)
            {
                // Sessions that are leaving, in a quest or in training skip result handling unless
                // Listener.IsInJoinPlayer is set.
                goto GAMELOOP_COMPLETE;
            }

            // When the result screen is skipped, a network error was received, or there is no
            // local player, a SCENE_RESULT count is still added to the map player data.
            if (CSect_BattleResultBase.isSkipResult || s_bRecvNetworkError || CPartyAgent.GetLocalPlayer() == null)
            {
                CMapMan.Instance.AddPlayerData(eREFER_CATEGORY.COUNT_ALL_SUM, (int)eREFER_MAPSCORE.SCENE_RESULT);
            }

            // After a received network error only the log upload runs, and no result is submitted.
            if (s_bRecvNetworkError)
            {
                ConsoleInput.AddText("Network Error!");
                StartCoroutine(Co_LogOutputAndUpload());
                goto GAMELOOP_COMPLETE;
            }

            bool skip = false;

            m_bDoAchievementProcess = false;

            ConsoleInput.AddText("Result...");

            Action errorAction = () =>
            {
                Act_ErrorExit("CoResultProcess_1");
            };

            // Without a local player the result is marked skipped. A placeholder with a NULL_TEAM
            // victory is submitted, with a null battle log.
            if (CPartyAgent.GetLocalPlayer() == null)
            {
                ConsoleInput.AddText("LocalPlayer Absence! Skip Result.");
                CSect_BattleResultBase.isSkipResult = true;
                skip = true;
            }

            byte[] battlelog = null;
            GAME_RESULT result;
            if (skip)
            {
                result = new GAME_RESULT()
                {
                    VictoryTeam = eTEAMID.NULL_TEAM
                };
            }
            else
            {
                // The submitted result combines this client's party ID and join order with the
                // victory team and type that CMapMan reports.
                result = m_cBattleDataMan.GetSubmitResult(Listener.JoinPartyID,
                                                           CMapMan.Instance.GetVictoryTeam(),
                                                          CMapMan.Instance.GetVictoryType(),
                                                          Listener.JoinOrder);

                if (Listener.IsOnLine)
                {
                    CBattleResultManager.Instance.SetReferScoreData();
                }

                // Reads back the daily counts stored from ResFieldJoin during the join.
                result.DailyCount = ScoreData.DailyScore.GetData();

                battlelog = BattleLog.ConvertToBinary();

            }

            ConsoleInput.AddText("Send:VictoryTeam - " + result.VictoryTeam);
            // The lambda defers RequestResultSubmit until CoSendRequest invokes it, capturing
            // result and battlelog.
            uint uiCoWait = StartFixedCoroutine(CoSendRequest(() => { return Listener.RequestResultSubmit(result, battlelog); }, errorAction));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            // Checks for EV_RESULT every fixed update. A lost connection reports a connection
            // error, sets s_bRecvNetworkError and ends without reading the result.
            while (!Listener.IsReceivedEvent(EventCode.EV_RESULT))
            {
                if (!Listener.Connected)
                {
                    ErrorReport(eERROR_CATEGORY.ERROR_COMMON, eERROR_ISSUE_B.CONECTION_ERROR,
                                eERROR_PROCESS_B.RESTART);
                    s_bRecvNetworkError = true;
                    goto GAMELOOP_COMPLETE;
                }

                Debug.Log("Wait Result...");
                yield return new WaitForFixedUpdate();
            }
            // Sets EV_RESULT to NoInput once it has been received.
            Listener.SetEventState(EventCode.EV_RESULT, EventState.NoInput);

            ConsoleInput.AddText("Join Team      - " + Listener.JoinTeamID);
            ConsoleInput.AddText("Victory Team   - " + Listener.GameResult.VictoryTeam);
            ConsoleInput.AddText("Victory Type   - " + Listener.GameResult.VictoryType);
            ConsoleInput.AddText("BattlePoint    - " + Listener.GameResult.BattlePoint);
            ConsoleInput.AddText("Rank           - " + Listener.GameResult.Rank);
            ConsoleInput.AddText("Level          - " + Listener.GameResult.Level);
            ConsoleInput.AddText("LastLevel      - " + Listener.GameResult.LastLevel);
            ConsoleInput.AddText("Exp\t           - " + Listener.GameResult.Exp +
                                " (+" + (Listener.GameResult.Exp - Listener.GameResult.LastExp));
            ConsoleInput.AddText("Ticket\t       - " + Listener.GameResult.GetTicket);
            ConsoleInput.AddText("FieldMode\t   - " + Listener.FieldMode);
            ConsoleInput.AddText("tc_count\t   - " + Listener.GameResult.tc_count);
            ConsoleInput.AddText("tc_goal\t   - " + Listener.GameResult.tc_goal);
            ConsoleInput.AddText("tc_reward\t   - " + Listener.GameResult.tc_reward);
            ConsoleInput.AddText("tc_start_time - " + Listener.GameResult.tc_start_time);
            ConsoleInput.AddText("tc_ticket_num - " + Listener.GameResult.tc_ticket_num);
            ConsoleInput.AddText("tc_ticket_max - " + Listener.GameResult.tc_ticket_max);
            ConsoleInput.AddText("tc_stock -      " + Listener.GameResult.tc_stock);

            // Failures from here on are reported under a second stage name.
            errorAction = () =>
            {
                Act_ErrorExit("CoResultProcess_2");
            };

            {
                //チュートリアル進行状態更新
                if (!skip && CMenuMan.Instance.BattleMode == eBATTLEMODE.WORLD && !CDebugParam.Instance.OfflineGamerServer)
                {
                    // In WORLD mode, tutorial progress can advance on the second listener. At
                    // state 74 or above with tc_count reaching tc_goal it moves to GetCoupon_Play,
                    // otherwise a GodRank of 2 or more moves it to NovelStage01. Example: state
                    // 80, count 5 and goal 5 picks GetCoupon_Play.
                    if (m_iTutorialState >= 74 && Listener.GameResult.tc_count >= Listener.GameResult.tc_goal)
                    {
                        uiCoWait = StartFixedCoroutine(CoConnectTutorialProgressUpdate((int)eTutorialState.GetCoupon_Play, Listener2));
                        while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                    }
                    else if (Listener.GameResult.GodRank >= 2)
                    {
                        uiCoWait = StartFixedCoroutine(CoConnectTutorialProgressUpdate((int)eTutorialState.NovelStage01, Listener2));
                        while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                    }
                }
            }

            // Polls the field state every 10 fixed updates plus the request time until the field
            // leaves GAME and RESULT, and stops early if the connection drops.
            while (Listener.FieldState == FieldState.GAME || Listener.FieldState == FieldState.RESULT)
            {
                uiCoWait = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldState));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                for (int i = 0; i < 10; i++) yield return new WaitForFixedUpdate();
                if (!Listener.Connected) goto GAMELOOP_COMPLETE;
            }

            StartCoroutine(Co_LogOutputAndUpload());

            // Setting this before the leave or restart decision lets CoLeaveProcess send a field
            // leave and lets CoUpdateRestartTime keep polling.
            m_bWaitRestart = true;

            // A skipped result stops here, after the log upload, with no score update and no leave
            // or restart coroutine.
            if (skip)
            {
                goto GAMELOOP_COMPLETE;
            }


            if (Listener.IsOnLine)
            {
                //チェックスコア、ゲットアチーブメント、設定
                while (!m_bDoAchievementProcess)
                {
                    yield return new WaitForFixedUpdate();
                }
                m_cAchievementData.CheckScore(m_cScoreData);
                m_cAchievementData.GetUpdateList();
                m_cAchievementData.ClearNew();

                ConsoleInput.AddText("UpdateScore:" + m_cScoreData.GetUpdateList().ToStringArray());

                m_cScoreData.GetUpdateList();
                PlayerDataScore scorepacket = m_cScoreData.GetPacket();

                // A null packet means there is nothing to send.
                if (scorepacket != null)
                {
                    uiCoWait = StartFixedCoroutine(CoSendRequest(() => { return Listener.RequestScoreUpdate(scorepacket); }, errorAction));
                    while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                }
            }

            if (!CDebugParam.Instance.NoLeaveGodRankUp)
            {
                // With the debug flag off, a GodRank change outside active group play leads to
                // leaving, and so do a force end or a self-leave. Every other case keeps polling
                // for a restart.
                if (Listener.GameResult.LastGodRank != Listener.GameResult.GodRank && (CGroupPlayMode.Instance == null || !CGroupPlayMode.Instance.GroupPlaying) || IsForceEnd() || Listener.IsSelfLeave)
                {
                    StartCoroutine(CoLeaveProcess());
                    Listener.TimeUntilStart = 1;
                }
                else
                {
                    StartCoroutine(CoUpdateRestartTime());
                }
            }
            else
            {
                // With the debug flag on, only a force end or a self-leave leads to leaving.
                if (IsForceEnd() || Listener.IsSelfLeave)
                {
                    StartCoroutine(CoLeaveProcess());
                    Listener.TimeUntilStart = 1;
                }
                else
                {
                    StartCoroutine(CoUpdateRestartTime());
                }
            }

            ConsoleInput.AddText("End Result Process");

        GAMELOOP_COMPLETE:
            WaitCoroutinePop(uiCoHandler);
            if (!Listener.Connected || IsNetworkError()) IsOnline = false;
        }

        public void DoAchievementProcess()
        {
            m_cScoreData.GetUpdateList();
            m_cAchievementData.GetUpdateList();

            m_bDoAchievementProcess = true;
        }

        private IEnumerator CoLeaveProcess()
        {
            // The m_bLeaving guard makes a second call made while a leave is in progress pop its
            // handle and return without touching IsOnline.
            uint uiCoHandler = WaitCoroutinePush();

            if (m_bLeaving)
            {
                goto GAMELOOP_COMPLETE;
            }

            IsOnline = true;
            m_bLeaving = true;

            // With a restart pending, a field leave is sent before disconnecting, and clearing
            // m_bWaitRestart also ends CoUpdateRestartTime's loop. Otherwise the client only
            // disconnects, and only if it is not already disconnected.
            if (m_bWaitRestart)
            {
                ConsoleInput.AddText("Leave Room...");

                Action errorAction = () =>
                {
                    Act_ErrorExit("CoLeaveProcess");
                };

                uint uiCoWait = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldLeave, errorAction));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

                ConsoleInput.AddText("CoLeaveProcess Disconnecting from Ord.GameFieldServer... 1");
                uint uiCoWait2 = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait2)) yield return new WaitForFixedUpdate();

                ConsoleInput.AddText("GamePlay Complete!");
                m_bWaitRestart = false;
            }
            else if (!Listener.Disconnected)
            {
                ConsoleInput.AddText("CoLeaveProcess Disconnecting from Ord.GameFieldServer... 2");
                uint uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
            }

            // Reached only after a real leave attempt, because the guard's early exit jumps past
            // these resets.
            m_bLeaving = false;
            IsOnline = false;
        GAMELOOP_COMPLETE:
            WaitCoroutinePop(uiCoHandler);
        }

        private IEnumerator CoUpdateRestartTime()
        {
            // Keeps refreshing field state while a restart is pending, no leave is running and
            // there is no network error. Each round waits for the request and then 30 more fixed
            // updates.
            while (m_bWaitRestart && !m_bLeaving && !IsNetworkError())
            {
                uint uiCoWait = StartFixedCoroutine(CoSendRequest(Listener.RequestFieldState));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                for (int i = 0; i < 30; i++) yield return new WaitForFixedUpdate();
            }
        }

        public IEnumerator CoAccountMake(int accountNum, int beginID)
        {
            // Logs in a run of accounts over one control-center connection, then disconnects.
            uint uiCoHandler = WaitCoroutinePush();
            IsOnline = true;

            Listener.SetOnline(true);

            eERROR_ISSUE_B issue = eERROR_ISSUE_B.NONE;
            m_bConnectError = false;

            // CoSendRequest writes the issue through this callback, and it is checked after each
            // login.
            Action<eERROR_ISSUE_B> errorAction = (ei) =>
            {
                issue = ei;
            };

            ConsoleInput.AddText("Connecting to Ord.ControlCenter...");
            uint uiCoWait = StartFixedCoroutine(CoConnectServer(ControlCenter_IPAddr_PortNo, m_sControlCenter_ServiceName));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            // A failed connection only sets m_bConnectError, and no disconnect is attempted.
            if (!Listener.Connected)
            {
                ConsoleInput.AddText("Connect Failed!");
                m_bConnectError = true;
            }
            else
            {
                for (int i = 0; i < accountNum; i++)
                {
                    // IDs are consecutive numbers as strings, e.g. accountNum 3 and beginID 100
                    // give "100", "101", "102". The first non-NONE issue stores it in
                    // m_eErrorIssue, disconnects and stops the loop.
                    string id = (i + beginID).ToString();
                    uiCoWait = StartFixedCoroutine(CoSendRequest(() => { return Listener.RequestC2Login(id); }, errorAction));
                    while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

                    if (issue != eERROR_ISSUE_B.NONE)
                    {
                        m_bConnectError = true;
                        m_eErrorIssue = issue;
                        Debug.Log("issue = " + issue);
                        uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                        while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
                        goto L_END;
                    }
                }

                ConsoleInput.AddText("Disconnecting from Ord.ControlCenter...");
                uiCoWait = StartFixedCoroutine(CoDisconnectServer());
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
            }
        L_END:
            WaitCoroutinePop(uiCoHandler);
            IsOnline = false;
        }

        private IEnumerator CoConnectTutorialProgressUpdate(int no, ICLListener listener = null)
        {
            // Returns at once when m_iTutorialState is already at or past no, so this method only
            // ever requests a move forward.
            uint uiCoHandler = WaitCoroutinePush();

            if (m_iTutorialState >= no)
            {
                goto GAMELOOP_COMPLETE;
            }

            // A null listener means the default Listener, and the method waits until IsOnline is
            // false so two users of that connection do not overlap. Listener2 waits on IsOnline2
            // instead.
            if (listener == null)
            {
                listener = Listener;
                while (IsOnline) yield return new WaitForFixedUpdate();
            }
            else if (listener == Listener2)
            {
                while (IsOnline2) yield return new WaitForFixedUpdate();
            }

            m_bConnectError = false;

            // Any listener other than Listener is tracked with IsOnline2. The same flag is cleared
            // at the end.
            if (listener == Listener)
            {
                IsOnline = true;
            }
            else
            {
                IsOnline2 = true;
            }

            listener.SetOnline(true);

            ConsoleInput.AddText("Connecting to Ord.PlayerDataServer...");
            // Connects the chosen listener to its own player data server address.
            uint uiCoWait = StartFixedCoroutine(CoConnectServer(listener.PlayerDataServerAddress, m_sPlayerDataServer_ServiceName, listener));
            while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

            // A failed connection records CONECTION_ERROR in m_eErrorIssue for the caller to
            // inspect.
            if (!listener.Connected)
            {
                m_eErrorIssue = eERROR_ISSUE_B.CONECTION_ERROR;
                m_bConnectError = true;
                ConsoleInput.AddText("Connect Failed!");
            }
            else
            {
                uiCoWait = StartFixedCoroutine(CoTutorialProgressUpdate(no, listener));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();

                // When CoTutorialProgressUpdate sets m_bConnectError, the disconnect below is
                // skipped.
                if (m_bConnectError) goto GAMELOOP_COMPLETE;

                ConsoleInput.AddText("Disconnecting from Ord.PlayerDataServer...");
                uiCoWait = StartFixedCoroutine(CoDisconnectServer(listener));
                while (IsWaitCoroutine(uiCoWait)) yield return new WaitForFixedUpdate();
            }
        GAMELOOP_COMPLETE:
            WaitCoroutinePop(uiCoHandler);

            // Clears the busy flag for the listener used, on every exit path including the early
            // return.
            if (listener == Listener)
            {
                IsOnline = false;
            }
            else
            {
                IsOnline2 = false;
            }
        }
    }
}
