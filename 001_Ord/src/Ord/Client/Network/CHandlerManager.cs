/*
 * Answers operation requests in place of a remote server. Each request is logged, its parameters
 * are parsed into the matching Req packet, a lobby, field or debug-tool handler produces the Res
 * packet, and COperationResponseFactory wraps it for return. The matching-entry case builds the
 * whole offline room: session, game parameters, player data loaded through CDU_player and
 * CDU_corps, field 0 and the COfflineField driver. It then signals readiness with an event, so it
 * has to precede anteroom join, which starts that driver, and field leave, which tears everything
 * down. Unknown codes get an error response.
 */
namespace Ord.Client.Network
{
    using System;

    using Ord.Common.Packet;
    using Ord.Common.PlayerData;
    using Ord.Common.Define;
    using Ord.Common;
    using Ord.Component.GameSystem;
    using ExitGames.Client.Photon;
    using Ord.Client.Network.Db;
    using Ord.Component.Handlers;
    using Ord.Component;

    /// <summary>
    /// PacketCode別のパケット・イベント振り分けを行うクラス
    /// </summary>
    public class CHandlerManager
    {
        /// <summary>
        /// Created once in the constructor and reused for every request.
        /// </summary>
        public LobbyHandler   m_hndLobby;
        public FieldHandler   m_hndField;
        public DebugToolHandler m_hndDTool;

        /// <summary>
        /// Read only by the matching-entry case as the user's ID, so SetUserID has to run before
        /// that request arrives.
        /// </summary>
        public int m_userID;

        public CHandlerManager()
        {
            m_hndLobby = new LobbyHandler();
            m_hndField = new FieldHandler();
            m_hndDTool = new DebugToolHandler();
        }

        public void SetUserID(int userID)
        {
            m_userID = userID;
        }

        /// <summary>
        /// オペレーションリクエストによるパケット取得・応答処理
        /// </summary>
        public OperationResponse OnOperationRequest(CCLPeer_Proxy peer, OperationRequest operationRequest)
        {
            PacketLog.Write(string.Format("CHandlerManager::OnOperationRequest - Code={0}",
                (PacketCode)operationRequest.OperationCode));

            switch (operationRequest.OperationCode)
            {
                case (byte)PacketCode.PC_PINGPONG:
                    {
                        ReqPingPong reqRecv = new ReqPingPong();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResPingPong res = m_hndLobby.ActPingPong(reqRecv);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_LOGIN:
                    {
                        ReqLogin reqRecv = new ReqLogin();
                        reqRecv.SetValue(operationRequest.Parameters);
                        // The entry pass from the client is replaced with "offline" before
                        // ActLogin sees it, the same pass the matching-entry case stores in
                        // GameParam.
                        reqRecv.entry_pass = "offline";
                        ResLogin res = m_hndLobby.ActLogin(reqRecv, peer);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_UNIT_UPDATE:
                    {
                        ReqUnitUpdate reqRecv = new ReqUnitUpdate();
                        reqRecv.SetValue(operationRequest.Parameters);

                        // Field requests are attributed to peer.UserID, the ID of the connection
                        // that sent them.
                        ResUnitUpdate res = m_hndField.ActUnitUpdate(peer.UserID, reqRecv);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_NEWEST_UPDATE:
                    {
                        ReqNewestUpdate reqRecv = new ReqNewestUpdate();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResNewestUpdate res = m_hndField.GetNewestUpdate(peer.UserID, reqRecv);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }
                    
                case (byte)PacketCode.PC_ANTEROOM_JOIN:
                    {
                        ReqAnteroomJoin reqRecv = new ReqAnteroomJoin();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResAnteroomJoin res = m_hndField.ActAnteroomJoin(peer.UserID, reqRecv);

                        // Starts the ten-tick update loop after ActAnteroomJoin has built its
                        // response; COfflineField.Instance is null unless the matching-entry case
                        // has created the object, so that case has to come first.
                        COfflineField.Instance.StartUpdate();
                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_FIELD_JOIN:
                    {
                        ReqFieldJoin reqRecv = new ReqFieldJoin();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResFieldJoin res = m_hndField.ActFieldJoin(peer.UserID, reqRecv);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_FIELD_LEAVE:
                    {
                        // オフライン専用
                        ReqFieldLeave reqRecv = new ReqFieldLeave();
                        reqRecv.SetValue(operationRequest.Parameters);

                        // The user ID is read before ActFieldLeave runs and then used to drop the
                        // user's server data; field 0 and the COfflineField object are removed
                        // afterwards, undoing the matching-entry setup.
                        int userdId = peer.UserID;
                        ResFieldLeave res = m_hndField.ActFieldLeave(peer, peer.UserID, reqRecv);
                        ServerData.Instance.RemoveUserData(userdId);
                        FieldCtrl.Instance.RemoveOfflienField(0);
                        COfflineField.DestroyObject();
                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_FIELD_STATE:
                    {
                        ReqFieldState reqRecv = new ReqFieldState();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResFieldState res = m_hndField.GetFieldState(peer.UserID, reqRecv);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_RESULT_SUBMIT:
                    {
                        ReqResultSubmit reqRecv = new ReqResultSubmit();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResResultSubmit res = m_hndField.ActResultSubmit(peer.UserID, reqRecv);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_BATTLEMEMBER:
                    {
                        ReqBattleMember reqRecv = new ReqBattleMember();
                        reqRecv.SetValue(operationRequest.Parameters);

                        ResBattleMember res = m_hndField.GetBattleMember(peer.UserID, reqRecv);
                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                case (byte)PacketCode.PC_C2_CL_MATCHING_ENTRY: // 本当は送られる事がないベースへの疎通状態確認用パケット
                    {
                        // A fixed response: room 0 and "offline" as pass and address, with
                        // m_userID as the user; room 0 is the field the leave case removes.
                        ResC2ClMatchingEntry res = new ResC2ClMatchingEntry();
                        res.user_id = this.m_userID;
                        res.room_no = 0;
                        res.entry_pass = "offline";
                        res.strAddress = "offline";
                        DateTime currentDateTime = DateTime.Now;
                        // Registers a session for the user, stamped with the local current time.
                        ServerData.Instance.m_SessionMgr.InsertSession(res.user_id, currentDateTime, 0, string.Empty, (ePLATFORM)(EForCheatData.PlatformId));

                        // GameParam の取得
                        GameParam param = new GameParam() { m_fieldNo = res.room_no, m_entryPass = res.entry_pass };
                        ServerData.Instance.m_GameParamMgr.Add(res.user_id, param);

                        // プレイヤーデータをDBから取得してServerDataに追加する
                        PlayerDataSet playerData = new PlayerDataSet();
                        {
                            CDU_player cdrpc_player = new CDU_player();

                            cdrpc_player.GetPlayerData(res.user_id, out playerData.m_player);
                            
                            // 3rd Player data.
                            CDU_corps cdrpc_corps = new CDU_corps();
                            cdrpc_corps.GetCorpsInUnit(res.user_id, ref playerData.m_battlemember);
                            playerData.m_battlemember.user_id = res.user_id;
                        }
                        ServerData.Instance.m_PlayerDataMgr.AddPlayerData(res.user_id, playerData);

                        // The RedTeam debug flag switches the field to NoMix team allocation;
                        // otherwise Normal is used.
                        eTeamAllocType eAloc = eTeamAllocType.Normal;
                        if (CDebugParam.Instance.RedTeam)
                        {
                            eAloc = eTeamAllocType.NoMix;
                        }
                        // Field 0 exists before the driver object and before GetField looks it up
                        // by room number to reserve the user's place.
                        FieldCtrl.Instance.AddOfflineField(res.room_no, eAloc);
                        COfflineField.CreateObject();
                        Field field = FieldCtrl.Instance.GetField(res.room_no);
                        field.ReserveJoin(res.user_id);

                        EvC2ClReadyToEntry evReady = new EvC2ClReadyToEntry();
                        evReady.result = (short)1;
                        // The ready event goes out through the peer before the response is
                        // returned.
                        peer.SendEvent(evReady);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }
                case (byte)PacketCode.PC_DTOOL_FIELD_LIST:
                    {
                        ReqDToolFieldList reqSource = new ReqDToolFieldList();
                        reqSource.SetValue(operationRequest.Parameters);
                        ResDToolFieldList res = m_hndDTool.GetFieldList(reqSource);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }
                case (byte)PacketCode.PC_DTOOL_FIELD_DETAIL:
                    {
                        ReqDToolFieldDetail reqSource = new ReqDToolFieldDetail();
                        reqSource.SetValue(operationRequest.Parameters);
                        ResDToolFieldDetail res = m_hndDTool.GetFieldDetail(reqSource);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }
                case (byte)PacketCode.PC_WEAPON:
                    {
                        ReqWeapon reqSource = new ReqWeapon();
                        reqSource.SetValue(operationRequest.Parameters);
                        ResWeapon res = m_hndField.ActWeapon(peer.UserID, reqSource);

                        return COperationResponseFactory.CreateOperationResponse(res);
                    }

                // マッチングポイント取得リクエスト
                case (byte)PacketCode.PC_PDATA_MATCHING_POINT:
                    {
                        PlayerDataMatchingPoint matchingPointData = new PlayerDataMatchingPoint();
                        // Answers with the packet of a newly constructed PlayerDataMatchingPoint,
                        // not with stored data.
                        return COperationResponseFactory.CreateOperationResponse((byte)operationRequest.OperationCode, matchingPointData.GetPacket());
                    }

                // 現状何も使われてない
                case (byte)PacketCode.PC_FIGHT_GAUGE:
                case (byte)PacketCode.PC_STAMP:
                case (byte)PacketCode.PC_EMOTION:
                case (byte)PacketCode.PC_SELECT_TROOP:
                    {
                        // These codes are acknowledged with a null parameter set and no handler
                        // call.
                        return COperationResponseFactory.CreateOperationResponse((byte)operationRequest.OperationCode, null);
                    }

                default:
                    PacketLog.Error(string.Format("CHandlerManager::OnOperationRequest - Code={0} NOT SUPPORTED",
                        (PacketCode)operationRequest.OperationCode));

                    // Any other code is logged and answered with an error response carrying code
                    // 1.
                    return COperationResponseFactory.CreateOperationErrorResponse(operationRequest.OperationCode, (short)1, "error");
            }
        }
    }
}
