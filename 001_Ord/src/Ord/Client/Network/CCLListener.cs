/*
 * Implements the Photon peer listener for the game client and turns each server event and
 * operation response into state stored in the shared CCLMemory. OnEvent and OnOperationResponse
 * switch on the incoming code, build the matching packet object from the parameter dictionary and
 * pass it to the Event or Operation helper overloads. The Operation overloads record a
 * RequestState and an ErrorIssue entry keyed by the packet code, and on success call a handler
 * that copies the decoded fields into memory. The Event overloads mark EventState as Raised, run
 * any handler, then fire the callback registered in EventAction for that code. Player-data
 * responses that report data still loading are re-requested through the peer given to SetPeer, so
 * SetPeer must be called before those responses can arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Garnorex.Photon.Packet;
using Ord.Common;

using ExitGames.Client.Photon;
using Ord.Common.Enum;
using UnityEngine;
using Ord.Component;
using Ord.Client.Network.Db;


namespace Ord.Client.Network
{
    /// <summary>
    /// Receives Photon callbacks and writes every decoded result into the CCLMemory passed to the
    /// constructor, which other client code reads and polls.
    /// </summary>
    public class CCLListener : IPhotonPeerListener
    {
		/// <summary>
		/// Peer used only to resend player-data requests in RetryGetPlayerData; it stays null until
		/// SetPeer is called.
		/// </summary>
		private ICLPeer		m_peer;

		/// <summary>
		/// Retry limit compared with RequestRetryCount in RetryGetPlayerData; as a field it starts
		/// at zero, which allows one resend per code before the request is marked Failed.
		/// </summary>
		private int max_retry;
		/// <summary>
		/// The memory object is shared, so every response handled here overwrites fields that other
		/// components read.
		/// </summary>
		public CCLListener(CCLMemory memory)
        {
			m_cMemory	= memory;
        }

        private CCLMemory	m_cMemory;

		/// <summary>
		/// Only the Connect status sets this to true; the disconnect and timeout statuses set it to
		/// false, and any other status leaves it as it was.
		/// </summary>
		private bool	m_bConnected { get; set; }

		public void SetPeer(ICLPeer peer)
		{
			m_peer = peer;
        }

        /// <summary>
        /// Photon's debug callback: each call writes the level and message, then a fixed marker
        /// line, to the packet log.
        /// </summary>
        public void DebugReturn(DebugLevel level, string message)
        {
            PacketLog.Write(level + ": " + message);
            PacketLog.Write("Called DebugReturn\n");
        }

        /// <summary>
        /// Photon calls this when the connection status changes; apart from logging, the only
        /// effect is on m_bConnected.
        /// </summary>
        public void OnStatusChanged(StatusCode statusCode)
        {
            PacketLog.Write("Called OnStatusChanged\n");
            // Each listed disconnect reason gets its own log line so the cause can be read from
            // the log, even though all of them clear the flag the same way.
            switch (statusCode)
            {
                case StatusCode.Connect:
                    PacketLog.Write("CONNECT");
					m_bConnected = true;
					break;

                case StatusCode.Disconnect:
                    PacketLog.Write("DISCONNECT(PhotonPeerJust)");
					m_bConnected = false;
                    break;

                //切断理由１
                case StatusCode.DisconnectByServer:
                    PacketLog.Write("DISCONNECT(ByServer)");
                    m_bConnected = false;
                    break;

                //切断理由２
                case StatusCode.DisconnectByServerLogic:
                    PacketLog.Write("DISCONNECT(ServerLogic)");
					m_bConnected = false;
                    break;

                //切断理由３
                case StatusCode.DisconnectByServerUserLimit:
                    PacketLog.Write("DISCONNECT(ServerUserLimit)");
					m_bConnected = false;
                    break;

                //ここが来たら同期エラー
                case StatusCode.TimeoutDisconnect:
                    PacketLog.Write("DISCONNECT(Timeout)");
					m_bConnected = false;
                    break;

                // Statuses with no case here, such as encryption or queue statuses, are only
                // logged and do not change the connection flag.
                default:
					PacketLog.Write("Status: " + statusCode);
					break;
            }
        }

		// 受信したイベントを振り分ける
        public void OnEvent(EventData eventData)
        {
			// The event parameters are passed unchanged to each packet's SetValue, which reads the
			// fields it expects from this dictionary.
			Dictionary<byte, object> recieved = eventData.Parameters;
			
			// Each case follows the same steps: build the packet, fill it from the parameters,
			// then pass it to an Event overload, which records the event and runs the handler
			// before any registered callback.
			switch (eventData.Code)
			{
				// 終了結果
				case (byte)EventCode.EV_RESULT:
					{
						EvResult res = new EvResult();
						res.SetValue(recieved);
						Event(res, OnEventResult);
					}
					break;

				// 突入用パスワード送信
				case (byte)EventCode.EV_C2_CL_READY_TOENTRY:
					{
						var res = new EvC2ClReadyToEntry();
						res.SetValue(recieved);
						Event(res, OnEventReadyToEntry);
					}
					break;

				// NPC通知
				case (byte)EventCode.EV_NPC_ASSIGN:
					{
						EvNPCAssign res = new EvNPCAssign();
						res.SetValue(recieved);
						Event(res, OnEventNPCAssign);
					}
					break;

				// 初期座標通知
				case (byte)EventCode.EV_INIT_POS:
					{
						var res = new EvInitPos();
						res.SetValue(recieved);
						// This overload has no handler, so the initial-position event only marks
						// EventState and fires the registered callback; the decoded positions are
						// not copied into memory here.
						Event(res);
					}
					break;

				// 参加情報通知
				case (byte)EventCode.EV_BATTLEMEMBER:
					{
						PlayerDataBattleMember res = new PlayerDataBattleMember();
                        res.SetValue(recieved);
						// PlayerDataBattleMember also decodes the PC_PDATA_BATTLEMEMBER operation
						// response, so the event code is set explicitly; Event keys EventState and
						// EventAction by packet.Code.
						res.SetCode(eventData.Code);
                        Event(res, OnEventBattleMember);
					}
					break;

				// 強制退場
				case (byte)EventCode.EV_FORCED_LEAVE:
					{
						EvForcedLeave res = new EvForcedLeave();
						res.SetValue(recieved);
						Event(res, OnEventForcedLeave);
					}
					break;

				// スタンプ使用通知
				case (byte)EventCode.EV_STAMP:
					{
						EvStamp res = new EvStamp();
						res.SetValue(recieved);
						Event(res, OnEventStamp);
					}
					break;

				// 感情知能使用通知
				case (byte)EventCode.EV_EMOTION:
					{
						EvEmotion res = new EvEmotion();
						res.SetValue(recieved);
						Event(res, OnEventEmotion);
					}
					break;

				// グループ状態変化通知
				case (byte)EventCode.EV_C2_CL_GROUP_NOTIFY:
                    {
						var res = new EvC2ClGroupNotify();
						res.SetValue(recieved);
						Event(res, OnEventGroupNotify);
                    }
                    break;

				// ゲームサーバー試合開始要求
				case (byte)EventCode.EV_READY_GAME:
                    {
						EvReadyGame res = new EvReadyGame();
                        res.SetValue(recieved);
                        Event(res, OnEventReadyGame);
                    }
                    break;

				default:
					{
						// Unknown event codes are logged and then dropped, so no EventState entry
						// is raised for them.
						PacketLog.Write("UnSupported Event was Used!! EventCode=" + (EventCode)eventData.Code);
					}
					break;
			}
        }

		// レスポンスを振り分ける
		public void OnOperationResponse(OperationResponse operationResponse)
        {
            // Captured once so every case can pass the same parameters and return code on to its
            // packet or helper.
            Dictionary<byte, object> recieved = operationResponse.Parameters;
            short returnCode = operationResponse.ReturnCode;
			// Kept as a byte so the status-only cases and the SetCode and ResReward calls can pass
			// the raw operation code.
			byte operationCode = operationResponse.OperationCode;

            // PACKETの応答処理を振り分ける
            switch ((PacketCode)operationResponse.OperationCode)
            {
                //PING
                case 	PacketCode.PC_PINGPONG:
					{
						ResPingPong response = new ResPingPong();
						response.SetValue(recieved, returnCode);
						// No handler is needed for ping, so only the request state and error issue
						// for this code are written.
						Operation(response);
					}
					break;

				// ログインリクエスト
				case (PacketCode.PC_LOGIN):
					{
						ResLogin response = new ResLogin();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;

				// 待機ルーム参加
				case PacketCode.PC_ANTEROOM_JOIN:
					{
						ResAnteroomJoin response = new ResAnteroomJoin();
						response.SetValue(recieved, returnCode);
						// The handler runs only when the return code is OK, so a failed join
						// leaves the previous anteroom values in memory.
						Operation(response, OperationAnteroomJoin);
					}
					break;

                // フィールド参加
                case (PacketCode.PC_FIELD_JOIN):
                    {
                        ResFieldJoin response = new ResFieldJoin();
						response.SetValue(recieved, returnCode);
                        Operation(response, OperationFieldJoin);
                    }
                    break;

				// フィールド退出
				case (PacketCode.PC_FIELD_LEAVE):
					{
						ResFieldLeave response = new ResFieldLeave();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationFieldLeave);
					}
					break;

                //ユニット状態変更
                case 	PacketCode.PC_UNIT_UPDATE:
					{
						ResUnitUpdate response = new ResUnitUpdate();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;
                
                //ユニット差分情報
                case 	PacketCode.PC_NEWEST_UPDATE:
					{
						ResNewestUpdate response = new ResNewestUpdate();
						response.SetValue(recieved, returnCode);
						// Frame updates feed the per-frame table that drives interpolation, so
						// they go through OperationNewestUpdate on success.
						Operation(response, OperationNewestUpdate);
					}
					break;

				// フィールド状態取得
				case (PacketCode.PC_FIELD_STATE):
					{
						ResFieldState response = new ResFieldState();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationFieldState);
					}
					break;

				//ゲーム試合終了報告
				case 	PacketCode.PC_RESULT_SUBMIT:
					{
						ResResultSubmit response = new ResResultSubmit();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;

				// 参加情報取得
				case (PacketCode.PC_BATTLEMEMBER):
					{
						ResBattleMember response = new ResBattleMember();
						response.SetValue(recieved, returnCode);
						// This resolves to the OperationBattleMember overload that takes
						// ResBattleMember, because the handler's parameter type is inferred from
						// the response type.
						Operation(response, OperationBattleMember);
					}
					break;

				// 必殺ゲージ通知
				case (PacketCode.PC_FIGHT_GAUGE):
					{
						ResFightGauge response = new ResFightGauge();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;

				// スタンプ使用
				case 	PacketCode.PC_STAMP:
					{
						ResStamp response = new ResStamp();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;

				// 感情知能使用
				case 	PacketCode.PC_EMOTION:
					{
						ResEmotion response = new ResEmotion();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;

				// LibUserDataServerからのデータの取得
				case (PacketCode.PC_SELECT_TROOP):
					{
						ResSelectTroop response = new ResSelectTroop();
						response.SetValue(recieved, returnCode);
						Operation(response);
					}
					break;


				// マッチングリクエスト操作
				case (PacketCode.PC_C2_CL_MATCHING_ENTRY):
					{
						ResC2ClMatchingEntry response = new ResC2ClMatchingEntry();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationMatchingEntry);
					}
					break;

				// セッション状態確認
				case (PacketCode.PC_TO_C2_SESSION_CHECK):
					{
						ResToC2SessionCheck response = new ResToC2SessionCheck();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationSessionCheck);
					}
					break;

				//C2ログイン
				case PacketCode.PC_C2_CL_LOGIN:
					{
						ResC2ClLogin response = new ResC2ClLogin();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationC2Login);
					}
					break;

                //Debug用 Channel List
                case PacketCode.PC_DTOOL_FIELD_LIST:
					{
						ResDToolFieldList response = new ResDToolFieldList();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationDtoolFieldList);
					}
					break;

                case PacketCode.PC_DTOOL_FIELD_DETAIL:
                    {
                        ResDToolFieldDetail response = new ResDToolFieldDetail();
                        response.SetValue(recieved, returnCode);
                        Operation(response, OperationDtoolFieldDetail);
                    }
                    break;

				// マッチングポイント取得
				case (PacketCode.PC_PDATA_MATCHING_POINT):
					{
						var response = new PlayerDataMatchingPoint();
						response.SetValue(recieved);
						// The lambda stores only the key point value; RetryGetPlayerData runs on
						// failure and resends the request when the server says the player data is
						// still loading.
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_mKeyPoint = p.mkey_point;
						}, RetryGetPlayerData);
					}
					break;

				// 自軍情報取得
				case (PacketCode.PC_PDATA_TROOPS):
                    {
						var response = new PlayerDataTroops();
						response.SetValue(recieved);
                        // Same retry pattern as the other player-data fetches: store on success,
                        // retry only when the data is not loaded yet.
                        Operation(response, returnCode, OperationPlayerDataTroops, RetryGetPlayerData);
                    }
                    break;

				// 自軍編成取得
                case (PacketCode.PC_PDATA_TROOPSORGANIZED):
                    {
                        var response = new PlayerDataTroopsOrganized();
                        response.SetValue(recieved);
                        Operation(response, returnCode, OperationPlayerDataTroopsOrganized, RetryGetPlayerData);
                    }
                    break;

				// 配給艦情報取得
                case (PacketCode.GET_RESERVE):
                    {
						// Only the status of this request is recorded; the response body is not
						// read.
						Operation((short)operationCode, returnCode);
					}
					break;

				// ゲームサーバーアドレス取得
				case (PacketCode.PC_C2_CL_GAMESERVER_ADDRESS):
					{
						ResC2ClGameServerAddress response = new ResC2ClGameServerAddress();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationC2ClGameServerAddress);
					}
					break;

				// ユーザID通知
				case (PacketCode.PC_C2_CL_USERID):
					{
						ResC2ClUserID response = new ResC2ClUserID();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationC2ClUserID);
					}
					break;

				// ユニークID取得
				case (PacketCode.PC_C2_CL_DEBUG_GET_UNUMBER):
					{
						ResC2Cl_Debug_GetUNumber response = new ResC2Cl_Debug_GetUNumber();
						response.SetValue(recieved, returnCode);
						Operation(response, OperationC2ClDebugGetUNumber);
					}
					break;

				// プレイヤー情報取得
				case (PacketCode.PC_PDATA_PLAYER):
                    {
						var response = new PlayerDataPlayer();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_playerData = p;
						}, RetryGetPlayerData);
                    }
					break;

                // プレイヤー情報更新
                case (PacketCode.PC_PDATA_PLAYER_NAME_UPDATE):
                // These update-style operations share one path because the client needs only to
                // know whether the server accepted the change.
                case (PacketCode.PC_PDATA_TUTORIAL_PROGRESS_UPDATE):
                case (PacketCode.PC_PDATA_FACE_ICON_UPDATE):
                case (PacketCode.PC_PDATA_MESSAGE_UPDATE):
                case (PacketCode.PC_PDATA_TROOPS_UPDATE):
                case (PacketCode.PC_PDATA_QUEST_START):
                case (PacketCode.PC_DS_SET_UNIT_STATUS):
                case (PacketCode.PC_DS_CL_OPENQUEST_PURCHASE):
                case (PacketCode.PC_DS_CL_SNS_POST_LOBI):
                case (PacketCode.PC_DS_CL_SNS_POST_TWITTER):
                case (PacketCode.PC_C2_CL_GROUP_TEAM_ENRTRY):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

                // 部隊ステータス情報取得
                case (PacketCode.PC_PDATA_BATTLEMEMBER):
                    {
						var response = new PlayerDataBattleMember();
						response.SetValue(recieved);
						response.SetCode(operationCode);
                        // With a PlayerDataBattleMember response this picks the
                        // OperationBattleMember overload that hands the data to CDU_corps, not the
                        // one that fills m_dictBattleMember.
                        Operation(response, returnCode, OperationBattleMember, RetryGetPlayerData);
                    }
					break;

				//ゲーム一覧取得
				case (PacketCode.PC_PDATA_ACHIEVEMENT):
                    {
						var response = new PlayerDataAchievement();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_achievement = p;
						}, RetryGetPlayerData);
                    }
                    break;

                //ゲーム一覧更新
                case (PacketCode.PC_PDATA_ACHIEVEMENT_UPDATE):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

                //パーソナルデータテーブル取得
                case (PacketCode.PC_PDATA_SCORE):
                    {
						var response = new PlayerDataScore();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_score = p;
						}, RetryGetPlayerData);
                    }
					break;

                //パーソナルデータテーブル更新
                case (PacketCode.PC_PDATA_SCORE_UPDATE):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

                // クエスト情報取得
                case (PacketCode.PC_PDATA_QUEST):
                    {
						var response = new PlayerDataQuest();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_quest = p;
						}, RetryGetPlayerData);
                    }
                    break;

				// クエスト報酬受け取りフラグ更新
				case (PacketCode.PC_PDATA_QUEST_UPDATE):
					{
						// ResReward takes the operation code in its constructor, unlike most
						// response types here.
						var response = new ResReward(operationCode);
						response.SetValue(recieved, returnCode);
						Operation(response, OperationQuestUpdate);
					}
					break;

				// 経験値獲得
				case (PacketCode.UPDATE_EXP):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

				// ユニットレベルアップ
				case (PacketCode.UPDATE_UNIT_LEVEL):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

				// ユニットスキルアップ
				case (PacketCode.UPDATE_UNIT_SKILLUP):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

                // 図鑑情報取得
                case (PacketCode.PC_PDATA_COLLECTION):
                    {
						var response = new PlayerDataCollection();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_collection = p;
						}, RetryGetPlayerData);
                    }
                    break;

                //図鑑情報更新
                case (PacketCode.UPDATE_COLLECTION):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

                // プレイヤーネーム取得
                case (PacketCode.PC_PDATA_NICKNAME):
                    {
						var response = new PlayerDataNickName();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_nickname = p;
						}, RetryGetPlayerData);
                    }
                    break;

                //プレイヤーネーム変更
                case (PacketCode.PC_PDATA_NICKNAME_UPDATE):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

                //感情知能取得
                case (PacketCode.PC_PDATA_EMOTION):
                    {
						var response = new PlayerDataEmotion();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_emotion = p;
						}, RetryGetPlayerData);
                    }
                    break;

                //感情知能更新
                case (PacketCode.PC_PDATA_EMOTION_UPDATE):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

				// MKeyPt減算
				case (PacketCode.SUBMIT_MKEY_POINT):
					{
						Operation((short)operationCode, returnCode);
					}
					break;

				// アイテム所持状況取得
				case (PacketCode.PC_PDATA_ITEM):
					{
						var response = new PlayerDataItem();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_item = p;
						}, RetryGetPlayerData);
					}
					break;

				// 機体製造
				case (PacketCode.PC_DS_CRAFT_UNIT):
					{
						var response = new ResDsCraftUnit();
						response.SetValue(recieved);
						// Server-side responses like this one pass no error action, so a failure
						// only sets RequestState and ErrorIssue and nothing is retried.
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resCraftUnit = p;
						});
					}
					break;

				// 機体破棄
				case (PacketCode.PC_DS_DESTROY_UNIT):
					{
						var response = new ResDsDestroyUnit();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resDestroyUnit = p;
						});
					}
					break;

				// 機体育成
				case (PacketCode.PC_DS_GROW_UNIT):
					{
						var response = new ResDsGrowUnit();
						response.SetValue(recieved);
                        Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resGrowUnit = p;
						});
					}
					break;

				// 機体拡張ポテンシャル付与
				case (PacketCode.PC_DS_ADD_EXTRA_POTENTIAL):
					{
						var response = new ResDsAddExtraPotential();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resAddExtraPotential = p;
						});
					}
					break;

				// グループ加入
				case (PacketCode.PC_C2_CL_GROUP_ENTRY):
                    {
						var response = new ResC2ClGroupEntry();
						response.SetValue(recieved);
						Operation(response, returnCode, OperationGroupEntry);
                    }
                    break;

				// グループ状態キャンセル
				case (PacketCode.PC_C2_CL_GROUP_CANCEL):
                    {
						var response = new ResC2ClGroupCancel();
						response.SetValue(recieved);
                        Operation(response, returnCode, OperationGroupCancel);
                    }
                    break;

                // 機体の素材状態取得
                case (PacketCode.PC_PDATA_MATERIALTANK):
					Operation((short)operationCode, returnCode);
					break;

				// FS: ライバル一覧取得
				case (PacketCode.PC_FS_CL_RIVAL_LIST):
					{
						var response = new ResFsClRivalList();
						response.SetValue(recieved);
						// The explicit lambda parameter type fixes T for the generic Operation
						// call.
						Operation(response, returnCode, (ResFsClRivalList p) => { m_cMemory.m_resRivalList = p; });
					}
					break;

				// FS: ライバル詳細情報取得
				case (PacketCode.PC_FS_CL_RIVAL_DETAIL):
					{
						var response = new ResFsClRivalDetail();
						response.SetValue(recieved);
						Operation(response, returnCode, (ResFsClRivalDetail p) => { m_cMemory.m_resRivalDetail = p; });
					}
					break;

				// FS: ライバル登録更新
				case (PacketCode.PC_FS_CL_RIVAL_UPDATE):
					{
						var response = new ResFsClRivalUpdate();
						response.SetValue(recieved);
						// Only the result value is kept, in the same field that the rival search
						// writes, so the last of these two responses decides its value.
						Operation(response, returnCode, (ResFsClRivalUpdate p) => { m_cMemory.m_rivalResult = p.result; });
					}
					break;

				// FS: 各ライバル地件数取得
				case (PacketCode.PC_FS_CL_RIVAL_COUNT):
					{
						var response = new ResFsClRivalCount();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							// The three counts are copied from one response, so all three come
							// from the same server reply.
							m_cMemory.m_followCount = p.cnt_follow;
							m_cMemory.m_followerCount = p.cnt_follower;
							m_cMemory.m_blackCount = p.cnt_blacklist;
						});
					}
					break;

				// FS: ライバル検索
				case (PacketCode.PC_FS_CL_RIVAL_SEARCH):
					{
						var response = new ResFsClRivalSearch();
						response.SetValue(recieved);
						Operation(response, returnCode, (ResFsClRivalSearch p) => {
							// The lambda reads the captured response rather than p; both refer to
							// the same object, so the stored values are the same.
							m_cMemory.m_searchUserID = response.result_user_id;
							m_cMemory.m_rivalResult = response.result;
						});
					}
					break;

				// 素材回収
                case (PacketCode.PC_DS_TAKE_MATERIAL):
					{
						var response = new ResDsTakeMaterial();
						response.SetValue(recieved);
						Operation(response, returnCode, (ResDsTakeMaterial p) => {
							m_cMemory.m_resTakeMaterial = response;
						});
					}
					break;

				// 素材格納強化
                case (PacketCode.PC_DS_UPGRADE_MATERIAL_TANK):
					{
						var response = new ResDsUpgradeMaterialTank();
						response.SetValue(recieved);
						Operation(response, returnCode, (ResDsUpgradeMaterialTank p) =>
						{
							m_cMemory.m_resUpgradeTank = response.result;
						});
					}
					break;

				// イベントカレンダー情報取得
				case (PacketCode.PC_C2_CL_OEPN_EVENTLIST):
					{
						var response = new ResC2ClOpenEventList();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resOpenEventList = p;
						});
					}
					break;

				// デイリーランキング
				case (PacketCode.PC_RS_DAILY_RANK):
					{
						var response = new ResRsDailyRank();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resDailyRank = p;
						});
					}
					break;

				// イベントランキング
				case (PacketCode.PC_RS_EVENT_RANK):
					{
						var response = new ResRsEventRank();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resEventRank = p;
						});
					}
					break;

				// イベントランキング範囲取得
				case (PacketCode.PC_RS_EVENT_RANKING_RANGE):
					{
						var response = new ResRsEventRankingRange();
						response.SetValue(recieved);
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resEventRanking = p;
						});
					}
					break;
				//--- HttpDataClient対応 ---

				// 機体強化プロモーション更新操作
				case (PacketCode.PC_DS_CL_UPDATE_STOREBOX):
					{
						var response = new ResDsClUpdateStorebox();
						response.SetValue(recieved);

						// One store-box update refreshes several memory fields together: the
						// response itself, a take-material view built from its tank boost result,
						// and the purchase shop id and date lists.
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resUpdateStoreBox = response;
							// A new ResDsTakeMaterial is built so that code reading
							// m_resTakeMaterial sees the tank state returned by this update as
							// well as by a material take.
							m_cMemory.m_resTakeMaterial = new ResDsTakeMaterial(response.result_tankboost);
							m_cMemory.list_purchase_shop_id = response.list_purchase_shop_id;
							m_cMemory.list_purchase_update_date = response.list_purchase_update_date;
						});
					}
					break;
				case (PacketCode.PC_DS_CL_ITEMBOX_LIST):
					{
						var response = new ResDsClItemboxList();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resItemBoxList = response;
						});
					}
					break;
				case (PacketCode.PC_DS_CL_ITEMBOX_GET):
					{
						var response = new ResDsClItemboxGet();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resItemBoxGet = response;
						});
					}
					break;
				case (PacketCode.PC_DS_CL_NORMAL_GACHA):
					{
						var response = new ResDsNormalGacha();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resNormalGacha = response;
						});
					}
					break;
				case (PacketCode.PC_DS_CL_NORMAL_GACHA_INFO):
					{
						var response = new ResDsNormalGachaInfo();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resNormalGachaInfo = response;;
						});
					}
					break;
				case (PacketCode.PC_DS_CL_FB_SUPPORT_RECV):
					{
						var response = new ResDsClFbSupportRecv();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resSupportRecv = response;
						});
					}
					break;
				case (PacketCode.PC_FS_CL_FB_SUPPORT_SEND):
					{
						var response = new ResFsClFbSupportSend();
						response.SetValue(recieved);

						// The byte operation code widens to short here, so this records only
						// success or failure for the support send.
						Operation(operationCode, returnCode);
					}
					break;
				case (PacketCode.PC_FS_CL_FB_SUPPORT_LIST):
					{
						var response = new ResFsClFbSupportList();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resSupportList = response;
						});
					}
					break;
				case (PacketCode.PC_FS_CL_FB_SUPPORT_DELETE):
					{
						var response = new ResFsClFbSupportDelete();
						response.SetValue(recieved);

						Operation(operationCode, returnCode);
					}
					break;
				case (PacketCode.PC_DS_CL_CHALLENGE_INFO):
					{
						var response = new ResDsClChallengeInfo();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resChallengeInfo = response;
							m_cMemory.m_bViewTwitterReward = response.b_twitter;
							m_cMemory.function_disable_status = response.function_disable_status;
						});
					}
					break;

				case (PacketCode.PC_DS_CL_SEASON_INFO):
					{
						var response = new ResDsClSeasonInfo();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resSeasonInfo = response;
						});
					}
					break;

				case (PacketCode.PC_DS_CL_SHOP_INFO):
					{
						var response = new ResDsClShopInfo();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resShopInfo = response;
						});
					}
					break;

				case (PacketCode.PC_DS_CL_TOKEN_SHOP):
					{
						var response = new ResDsClTokenShop();
						response.SetValue(recieved);

						// Success is recorded in RequestState, but nothing from the token shop
						// response is stored in memory.
						Operation(response, returnCode, (p) =>
						{
						});
					}
					break;

				// チケット交換ガチャ結果取得
				case (PacketCode.PC_DS_CL_EXCHANGE_GACHA_TICKET):
					{
						var response = new ResDsClExchangeGachaTicket();
						response.SetValue(recieved);

						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_resExchangeGachaTicket = response;
						});
					}
					break;


				case (PacketCode.GET_LEAGUE_POINT):
					{
						Operation(operationCode, returnCode);
					}
					break;

				case (PacketCode.SUBMIT_LEAGUE_POINT):
					{
						Operation((short)operationCode, returnCode);
					}
					break;
				case (PacketCode.PC_PDATA_UNITAURA):
					{
						var response = new PlayerDataUnitAura();
						response.SetValue(recieved);
						// The handler writes the captured response; it is the same object as p.
						Operation(response, returnCode, (p) =>
						{
							m_cMemory.m_unitaura = response;
						});
					}
					break;
				default:
					{
						// Unknown operation codes are logged and dropped, so no RequestState is
						// written and anything polling that code keeps its previous state.
						PacketLog.Write("UnSuported Packet was Used!! PacketCode=" + (PacketCode)operationResponse.OperationCode);
					}
					break;
            }
        }


		//--------------------------------------------------------
		// Operation（オペレーションコードに該当するデータをメモリーに格納）
		//--------------------------------------------------------
		public void Operation<T>(T packet) where T : ResPacketBase
		{
			PacketLog.Write(string.Format("{0}:Res({1}) returnCode={2}",
				  PacketLog.DateTimeNow()
				, (PacketCode)packet.Code
				, packet.Result)
				);

			// Starts as Failed so every non-OK result, whatever its value, is recorded as a
			// failure.
			RequestState requestState = RequestState.Failed;

			if (packet.Result == (short)eRETURN_CODE.OK)
			{
				requestState = RequestState.Success;
				// Clearing the error issue on success lets callers check ErrorIssue for this code
				// without first checking RequestState.
				m_cMemory.ErrorIssue[packet.Code] = 0;
			}
			else
			{
				m_cMemory.ErrorIssue[packet.Code] = ConvertReturnCodeToErrorIssue(packet.Result);
			}

			m_cMemory.RequestState[packet.Code] = requestState;
		}

		/// <summary>
		/// For response classes that carry their own result; the success action runs only after
		/// RequestState and ErrorIssue are set, so a handler can still change RequestState, as the
		/// group handlers do.
		/// </summary>
		public void Operation<T>(T packet, Action<T> successAction) where T : ResPacketBase
		{
			PacketLog.Write(string.Format("{0}:Res({1}) returnCode={2}",
				  PacketLog.DateTimeNow()
				, (PacketCode)packet.Code
				, packet.Result)
				);

			if (packet.Result == (short)eRETURN_CODE.OK)
			{
				m_cMemory.RequestState[packet.Code] = RequestState.Success;
                m_cMemory.ErrorIssue[packet.Code] = 0;

				// The handler runs after RequestState is set to Success, so a caller that reads
				// memory on the same thread after this call sees both the state and the copied
				// data.
				successAction(packet);
			}
			else
			{
				m_cMemory.RequestState[packet.Code] = RequestState.Failed;
				m_cMemory.ErrorIssue[packet.Code] = ConvertReturnCodeToErrorIssue(packet.Result);
			}
		}

		/// <summary>
		/// Same as the two-argument overload but also calls errorAction on failure, after the
		/// failure state is written.
		/// </summary>
		public void Operation<T>(T packet, Action<T> successAction, Action<byte, short> errorAction) where T : ResPacketBase
		{
			PacketLog.Write(string.Format("{0}:Res({1}) returnCode={2}",
				  PacketLog.DateTimeNow()
				, (PacketCode)packet.Code
				, packet.Result)
				);

			if (packet.Result == (short)eRETURN_CODE.OK)
			{
				m_cMemory.RequestState[packet.Code] = RequestState.Success;
                m_cMemory.ErrorIssue[packet.Code] = 0;

				successAction(packet);
			}
			else
			{
				m_cMemory.RequestState[packet.Code] = RequestState.Failed;
				m_cMemory.ErrorIssue[packet.Code] = ConvertReturnCodeToErrorIssue(packet.Result);

				// Runs after Failed is stored, so an error action such as RetryGetPlayerData can
				// replace the state, for example with Waiting.
				errorAction(packet.Code, packet.Result);
			}
		}

		/// <summary>
		/// For packet types whose SetValue does not take the return code, so the code arrives as a
		/// separate argument; errorAction may be null, and then failure only records state.
		/// </summary>
		public void Operation<T>(T packet, short returnCode, Action<T> successAction, Action<byte, short> errorAction = null) where T : PacketBase
		{
			PacketLog.Write(string.Format("{0}:Res({1}) returnCode={2}",
				  PacketLog.DateTimeNow()
				, (PacketCode)packet.Code
				, returnCode)
				);

			// The decision uses the returnCode argument, not any field of the packet.
			if (returnCode == (short)eRETURN_CODE.OK)
			{
				m_cMemory.RequestState[packet.Code] = RequestState.Success;
                m_cMemory.ErrorIssue[packet.Code] = 0;

				successAction(packet);
			}
			else
			{
				m_cMemory.RequestState[packet.Code] = RequestState.Failed;
				m_cMemory.ErrorIssue[packet.Code] = ConvertReturnCodeToErrorIssue(returnCode);

				if (errorAction != null)
				{
					errorAction(packet.Code, returnCode);
				}
			}
		}

		/// <summary>
		/// Status-only path, keyed by the raw operation code for responses that carry no data the
		/// client keeps.
		/// </summary>
		public void Operation(short operationCode, short returnCode)
		{
			PacketLog.Write(string.Format("{0}:Res({1}) returnCode={2}",
				  PacketLog.DateTimeNow()
				, (PacketCode)operationCode
				, returnCode)
				);

			// Set to Success only for an exact OK return code; every other code leaves Failed.
			RequestState requestState = RequestState.Failed;

			if (returnCode == (short)eRETURN_CODE.OK)
			{
				requestState = RequestState.Success;
			}

			m_cMemory.RequestState[operationCode] = requestState;
            m_cMemory.ErrorIssue[operationCode] = ConvertReturnCodeToErrorIssue(returnCode);
		}

		/// <summary>
		/// Maps one server return code to one error-issue flag; it starts from zero and ORs in
		/// exactly one flag, so the result always holds a single flag.
		/// </summary>
		private eERROR_ISSUE_B ConvertReturnCodeToErrorIssue(short returnCode)
		{
			eERROR_ISSUE_B issueType	= 0;

			switch ((eRETURN_CODE)returnCode)
			{
				// サーバーエラー
				case eRETURN_CODE.ERROR_MAINTENANCE:			// メンテナンス中
                	issueType |= eERROR_ISSUE_B.MAINTENACE_ERROR;
					break;
                // A no-response return code is reported as a timeout rather than as a server
                // error.
                case eRETURN_CODE.eRETURN_NO_RESPONSE:			            // 応答なし
                	issueType |= eERROR_ISSUE_B.TIMEOUT_ERROR;
                    break;
                case eRETURN_CODE.ERROR_SESSION_KEY_DIFFERENT:			                // セッションエラー
                	issueType |= eERROR_ISSUE_B.SESSION_ERROR;
                    break;
				// Both DB failure codes fall through to the same data-write flag, so callers
				// cannot tell them apart from ErrorIssue.
				case eRETURN_CODE.eRETURN_DB_REGISTER:			            // DB通信エラー
				case eRETURN_CODE.eRETURN_DB_UNEXPECTED:			        // DBアクセス失敗
					issueType |= eERROR_ISSUE_B.DATA_WRITE_ERROR;
					break;

                // アプリケーションエラー
                case eRETURN_CODE.ERROR_VERSION:          // アプリバージョンが更新されていない
                    issueType |= eERROR_ISSUE_B.APP_VERSION_ERROR;
					break;

                // 機体強化プロモーション条件
				case eRETURN_CODE.eRETURN_DS_INSUFFICIENT_MATERIALS:
                    issueType |= eERROR_ISSUE_B.DS_INSUFFICIENT_MATERIALS;
					break;

				// The two tank boost codes get separate flags so the client can tell a full tank
				// from a fixed one.
				case eRETURN_CODE.eRETURN_DS_PASS_TANK_BOOST_FULL:          // 素材回収か強化時の強化不可時に入る
					issueType |= eERROR_ISSUE_B.DS_PASS_TANK_BOOST_FULL;
					break;
				case eRETURN_CODE.eRETURN_DS_PASS_TANK_BOOST_FIX:           // 素材回収か強化時の強化不可時に入る
					issueType |= eERROR_ISSUE_B.DS_PASS_TANK_BOOST_FIX;
					break;

				//その他
				default:
					{
						// Any return code not listed above, including codes with no error meaning,
						// maps to the maintenance flag.
						issueType |= eERROR_ISSUE_B.MAINTENACE_ERROR;
					}
					break;
			}

			return issueType;
		}


		/// <summary>
		/// Copies the anteroom setup into memory after a successful join: field seed, map, state,
		/// timing, troop number, party size limits and team allocation type.
		/// </summary>
		public void OperationAnteroomJoin(ResAnteroomJoin packet)
		{
			m_cMemory.m_fieldRandomSeed		= packet.field_seed;
			m_cMemory.m_mapID				= packet.map_id;
			m_cMemory.m_fieldState			= packet.field_state;
			m_cMemory.m_timeUntilStart		= packet.time_until_start;
			m_cMemory.m_gameStartTime		= packet.gamestart_time;

			m_cMemory.m_troop_no			= packet.troop_no;
			m_cMemory.m_nPartyMin			= packet.min_user;
			m_cMemory.m_nPartyMax			= packet.max_user;
			m_cMemory.m_eTeamAllocType		= packet.e_team_alloc_type;

			m_cMemory.m_resAnteroomJoin		= packet;

			// When troops is null the earlier m_aryBattleTroops is kept; otherwise every entry is
			// wrapped in a new PlayerDataBattleMemberTroop.
			if (packet.troops != null)
            {
				m_cMemory.m_aryBattleTroops = packet.troops.Select(x => new PlayerDataBattleMemberTroop(x)).ToArray();
            }
		}

		public void OperationFieldJoin(ResFieldJoin packet)
		{
			// The server sends a party index; PartyIndexToID converts it to the party ID used
			// elsewhere in memory.
			m_cMemory.m_joinPartyID = m_cMemory.PartyIndexToID(packet.party_no);
			m_cMemory.m_joinTeamID	= packet.team_id;
			// Marks that this client is now in a field; OperationFieldLeave clears it again.
			m_cMemory.m_isInJoinPlayer = true;
			m_cMemory.m_bEndGrouping = packet.end_grouping;

			m_cMemory.m_resFieldJoin	= packet;
			m_cMemory.m_FieldMode		= packet.field_mode;
		}

		public void OperationFieldLeave(ResFieldLeave packet)
		{
			m_cMemory.m_isInJoinPlayer = false;
		}

		/// <summary>
		/// Writes a block of consecutive frames into the per-frame table: for each frame count, the
		/// position, angle, tap and lag compensation of every party, plus weapon data where sent.
		/// </summary>
		public void OperationNewestUpdate(ResNewestUpdate packet)
		{
			int		startCnt	= packet.start_cnt;
			// The number of frames in the block is taken from the length of list_x; the other
			// per-frame lists are indexed in step with it.
			int		nCount		= packet.list_x.Length;

			// Inclusive last frame count: with start_cnt 100 and 5 entries in list_x, frames 100
			// to 104 are written and nEndCnt is 104.
			int	nEndCnt		= startCnt + nCount - 1;

			// The newest frame count only moves forward, so an older packet arriving late cannot
			// lower it.
			if(m_cMemory.m_newestFC < packet.newest_cnt)
			{
				m_cMemory.m_newestFC = packet.newest_cnt;
			}

			// Unlike m_newestFC, this is set unconditionally to the last frame of this block.
			m_cMemory.m_haveFC = nEndCnt;

			// Ten time units per frame count; for nEndCnt 104 this gives 1040, stored only when it
			// is larger than the current maximum.
			int absMaxTime	= nEndCnt * 10;
			if(m_cMemory.m_absMaxTime < absMaxTime)
			{
				m_cMemory.m_absMaxTime = absMaxTime;
			}

			// 現在戦闘に参加しているユーザー
			int user_change_index		= 0;
			// Minus one never equals a frame count in the loop, so when there are no user changes
			// the participant list is left as it is.
			int user_change_fc			= -1;
			
			// user_change_cnt lists the frame counts at which the participants change, with
			// list_user and list_player_type holding the new participants for each change in the
			// same order.
			if(packet.user_change_cnt != null && packet.user_change_cnt.Length > user_change_index)
			{
				user_change_fc			= packet.user_change_cnt[user_change_index];
			}

			int	cnt			= 0;

			for (int iFC = startCnt; iFC <= nEndCnt; ++iFC)
			{
				// Changes are taken in order, one index at a time; a change frame outside startCnt
				// to nEndCnt never matches, so the changes after it are not applied in this call
				// either.
				if (iFC == user_change_fc)
				{
					for(int i = 0; i < packet.list_user[user_change_index].Length; ++i)
					{
						// Each slot in m_currentUser matches a party index, and the user string
						// combines the user ID with the player type.
						m_cMemory.m_currentUser[i]	= CDef.UserID_ItoS(packet.list_user[user_change_index][i], (ePLAYERTYPE)packet.list_player_type[user_change_index][i]);
					}

					// Move on to the next change frame, or to minus one when there are none left,
					// so that no later frame matches.
					user_change_index++;
					if(packet.user_change_cnt.Length > user_change_index)
					{
						user_change_fc			= packet.user_change_cnt[user_change_index];
					}
					else
					{
						user_change_fc			= -1;
					}
				}

				// Counts every frame written, once per frame count in the block.
				m_cMemory.m_iFC++;

				

				// The inner loop visits every party present in this frame; cnt indexes the
				// packet's lists, while iFC indexes the frame table.
				for (int iParty = 0; iParty < packet.list_x[cnt].Length; iParty++)
				{
					int nPartyID = m_cMemory.PartyIndexToID(iParty);
					string user = m_cMemory.m_currentUser[iParty];

					// m_dtFC[iFC] is read without checking ContainsKey, so every frame count in
					// the block must already have an entry.
					m_cMemory.m_dtFC[iFC].SetNotify(new COneNotify(CDef.PartyID_ItoS(nPartyID),
																	user,
																	CFixedPoint.ToFloat(packet.list_x[cnt][iParty]),
																	CFixedPoint.ToFloat(packet.list_y[cnt][iParty]),
																	CFixedPoint.ToFloat(packet.list_angle[cnt][iParty]),
																	packet.list_tap[cnt][iParty],
																	packet.list_lag_compensation[cnt][iParty]));
				}

				// Weapon data is cleared for every frame written, so only frames listed in
				// weapon_fc below carry weapons.
				m_cMemory.m_dtFC[iFC].m_weapon	= null;

				cnt++;
			}

			// Weapon data is optional; both lists must be present, and weapon_fc[i] names the
			// frame that gets weapon_data[i].
			if(packet.weapon_fc != null && packet.weapon_data != null)
			{
				for(int i = 0; i < packet.weapon_fc.Length; ++i)
				{
					int nFC			= packet.weapon_fc[i];

					// Frame counts with no entry in the table are skipped rather than created.
					if(m_cMemory.m_dtFC.ContainsKey(nFC))
					{
						try
						{
							m_cMemory.m_dtFC[nFC].m_weapon	= packet.weapon_data[i].Select(x => new ReqWeapon(x)).ToArray();
						}
						catch (Exception e)
						{
							Debug.Log("CCLListener Exception fc weapon" + e.StackTrace);

							//休戦通知に対してGSがパケットを送信していない。
							//しかしこちらでは休戦通知を受け取る前にそのFCのためのとTankUpdateを受け取ってしまいこのクエリに失敗する。
							//休戦通知はAppServerからGSとAppClientに向かって同時に発行されている。AppClientの方が処理が早くてまだGSに休戦通知が届いていない。
							//休戦通知がAppClientに届いて以降のFCはGSからTankUpdateが発行されなくなるので今回はスルー。
						}
					}
				}
			}

			// 補間の適用
			m_cMemory.LerpATBuff();
		}

		/// <summary>
		/// State and time until start are updated even when the user lists are absent.
		/// </summary>
		public void OperationFieldState(ResFieldState packet)
		{
			m_cMemory.m_fieldState		= packet.state;
			m_cMemory.m_timeUntilStart	= packet.time_until_start;

			// Both lists are needed together, since SetBriefingUser pairs each user with its
			// player type.
			if(packet.list_user == null || packet.list_player_type == null)
			{
				return;
			}

			m_cMemory.SetBriefingUser(packet.list_user, packet.list_player_type);
		}

		/// <summary>
		/// Decodes the array of member dictionaries from a battle-member response and registers
		/// each valid member by its user-ID string.
		/// </summary>
		public void OperationBattleMember(ResBattleMember packet)
		{
			int indexOffset = 0;
			// player_data is cast straight to an array of dictionaries; each entry is decoded with
			// the same SetValue used for the single-member event.
			foreach (Dictionary<byte, object> battleMembers in (Dictionary<byte, object>[])packet.player_data)
			{
				var battleMember = new PlayerDataBattleMember();
				battleMember.SetValue(battleMembers);

				if (battleMember.IsValid)
                {
					string userName = CDef.UserID_ItoS(battleMember.user_id, battleMember.player_type);
					// If a key is already present the first entry is kept, so repeated responses
					// do not replace stored members.
					if (!m_cMemory.m_dictBattleMember.ContainsKey(userName))
					{
						m_cMemory.m_dictBattleMember.Add(userName, battleMember);
					}

					// CPU の場合
					if (battleMember.player_type == ePLAYERTYPE.NULL_PLAYER)
					{
						// A CPU member is also registered under its NPC key, so code that looks
						// members up as NPCs finds the same data.
						userName = CDef.UserID_ItoS(battleMember.user_id, ePLAYERTYPE.NPC);
						if (!m_cMemory.m_dictBattleMember.ContainsKey(userName))
						{
							m_cMemory.m_dictBattleMember.Add(userName, battleMember);
						}

						// 参加順
						if (!m_cMemory.m_joinOrder.Contains(battleMember.user_id))
						{
							// Inserting at a growing offset puts this response's CPUs ahead of the
							// existing entries while keeping their response order; with [7]
							// already stored and CPUs 3 and 5 received, the list becomes [3, 5,
							// 7].
							m_cMemory.m_joinOrder.Insert(indexOffset++, battleMember.user_id);
                        }
					}
				}
				else
                {
					PacketLog.Error("ERROR: CCLListener::OperationBattleMember - InValid Data.");
                }
			}

			// Logs the total member count and one line per stored member as a check after each
			// response.
			PacketLog.Write("ユーザ数 " + m_cMemory.m_dictBattleMember.Count);
			string users = string.Empty;
			foreach (KeyValuePair<string, PlayerDataBattleMember> pair in m_cMemory.m_dictBattleMember)
			{
				users += "UID:" + pair.Key + " name=" + pair.Value.playerName + "\r\n";
			}

			PacketLog.Write(users);
		}

		public void OperationMatchingEntry(ResC2ClMatchingEntry packet)
		{
			// Stores the room number to join and the user ID from the matching entry response.
			m_cMemory.m_joinFieldNo		= packet.room_no;
			m_cMemory.m_loginUserID		= packet.user_id;
		}

		public void OperationDtoolFieldList(ResDToolFieldList packet)
		{
			m_cMemory.m_debugFieldList	= packet;
		}

		public void OperationDtoolFieldDetail(ResDToolFieldDetail packet)
		{
			m_cMemory.m_debugFieldDetail	= packet;
		}

		public void OperationPlayerDataTroops(PlayerDataTroops packet)
		{
			m_cMemory.m_troops = packet;
		}

        public void OperationPlayerDataTroopsOrganized(PlayerDataTroopsOrganized packet)
        {
            m_cMemory.m_troopsOrganized = packet;
        }

		public void OperationC2ClGameServerAddress(ResC2ClGameServerAddress packet)
		{
			m_cMemory.m_pdsvAddress = packet.szHost;
		}

		public void OperationC2ClUserID(ResC2ClUserID packet)
		{
			m_cMemory.m_loginUserID		= packet.user_id;
		}

		public void OperationC2ClDebugGetUNumber(ResC2Cl_Debug_GetUNumber packet)
		{
			// The counter is formatted with at least two digits: 7 gives "test07", 123 gives
			// "test123".
			m_cMemory.m_debugID			= "test" + packet.counter.ToString("00");
			m_cMemory.m_sessionKey		= packet.session_key;
			// The debug login also sets the session key and user ID, which later requests such as
			// the player-data retry send.
			m_cMemory.m_loginUserID		= (int)packet.counter;
		}

		/// <summary>
		/// Overload used for the PC_PDATA_BATTLEMEMBER response; it passes the decoded data to
		/// CDU_corps.SetData.
		/// </summary>
		public void OperationBattleMember(PlayerDataBattleMember packet)
		{
			CDU_corps.SetData(packet);
		}

		public void OperationQuestUpdate(ResReward packet)
		{
			// A null reward list is stored as an empty array, so readers never see null after a
			// successful update.
			if(packet.list_reward != null)
			{
				m_cMemory.m_questReward = packet.list_reward;
			}
			else
			{
				m_cMemory.m_questReward = new int[0];
			}
		}

		public void OperationSessionCheck(ResToC2SessionCheck packet)
		{
			// Replaces the stored session key with the one returned by the session check.
			m_cMemory.m_sessionKey = packet.session_key;
		}

		/// <summary>
		/// Stores login identity, session key and the addresses of the other servers the client
		/// connects to later.
		/// </summary>
		public void OperationC2Login(ResC2ClLogin packet)
		{
			m_cMemory.m_loginPlayerID		= packet.strPlayerId;
			m_cMemory.m_loginUserID			= packet.user_id;
			m_cMemory.m_sessionKey			= packet.session_key;
			m_cMemory.m_isNewAccount		= packet.b_create;

			//-- ManagementServerに接続するのに必要なのでここで設定
			m_cMemory.m_fsvAddress			= packet.strRivalServAddress;	// Friend	サーバアドレス
			m_cMemory.m_fsvName				= packet.strRivalServName;		// Friend	サーバ名
			m_cMemory.m_rsvAddress			= packet.strRankingServAddress;	// Ranking	サーバアドレス
			m_cMemory.m_rsvName				= packet.strRankingServName;	// Ranking	サーバ名

			m_cMemory.m_pdsvAddress			= packet.strPlayerDataServAddress;
			// OnEventReadyToEntry appends this port value to the game server address, so this
			// login must be handled before the ready-to-entry event arrives.
			m_cMemory.m_gsvPort				= packet.strGsPort;	// GameServerのポート番号 接続時にアドレスと共に使用
			m_cMemory.m_mapList				= packet.map_list;

			m_cMemory.function_disable_status = packet.function_disable_status;
		}

		/// <summary>
		/// Error action for player-data fetches: only the not-loading return code causes a resend;
		/// any other code leaves the Failed state written by Operation.
		/// </summary>
		public void RetryGetPlayerData(byte code, short returnCode)
        {
            if (returnCode == (short)eRETURN_CODE.ERROR_PLAYERDATA_NOT_LOADING)
            {
				// Comparing with greater-than allows max_retry plus one resends; with max_retry at
				// zero the first failure resends and raises the count to one, and the next failure
				// marks Failed and resets the count.
				if (m_cMemory.RequestRetryCount[code] > max_retry)
				{
					m_cMemory.RequestState[code] = RequestState.Failed;
					m_cMemory.RequestRetryCount[code] = 0;
					return;
				}

				// A new request for the same code, carrying the stored user ID and session key.
				var req = new ReqPlayerData(code);
				req.user_id		= m_cMemory.m_loginUserID;
				req.session_key = m_cMemory.m_sessionKey;
				// Waiting replaces the Failed state written just before, so code polling this
				// request keeps waiting for the resent reply.
				m_cMemory.RequestState[code] = RequestState.Waiting;
				m_cMemory.RequestRetryCount[code]++;

				// Sends through the peer from SetPeer; the final true makes Photon send the
				// operation reliably.
				m_peer.OpCustom(req.Code, req.GetPacket(), true);

				PacketLog.Write(string.Format("{0}:Retry Req({1})",
					PacketLog.DateTimeNow(), (PacketCode)code));
			}
        }

		// グループ関係
		public void OperationGroupEntry(ResC2ClGroupEntry packet)
		{
			PacketLog.Write("OperationGroupEntry:notify: " + packet.group_notify);

			switch (packet.group_notify)
			{
				case GROUP_NOTIFY.GN_ENTRY_SUCCESS:
					//通信成功かつ加入成功
					// keyを持っている前提
					m_cMemory.m_resultOfGroupEntry = packet.group_notify;
					m_cMemory.m_groupPass = packet.group_pass;
					break;

				// These outcomes keep RequestState as Success, so callers must read
				// m_resultOfGroupEntry to see why the entry was refused.
				case GROUP_NOTIFY.GN_ERROR:
				case GROUP_NOTIFY.NO_MAP:
				case GROUP_NOTIFY.NO_NPC_LV:
				case GROUP_NOTIFY.NO_MAX_USER:
				case GROUP_NOTIFY.OVERLAP_MAP:
				case GROUP_NOTIFY.OVERLAP_NPC_LV:
				case GROUP_NOTIFY.OVERLAP_MAX_USER:
				case GROUP_NOTIFY.FAILURE_GROUPID_NG:
					//通信成功だけど加入失敗
					m_cMemory.m_resultOfGroupEntry = packet.group_notify;
					break;

				// Only these cases and unknown values override the state to Failed;
				// m_resultOfGroupEntry keeps its previous value here.
				case GROUP_NOTIFY.FULL_MACHINERY:
				case GROUP_NOTIFY.BAD_PLAYER:
				default:
					//通信失敗
					m_cMemory.RequestState[packet.Code] = RequestState.Failed;
					break;
			}

		}

		/// <summary>
		/// Overrides the Success state set by Operation: only NOT_JOIN counts as a successful
		/// cancel, and any other notify value marks the request Failed.
		/// </summary>
		public void OperationGroupCancel(ResC2ClGroupCancel packet)
		{
			PacketLog.Write("OperationGroupEntry:notify: " + packet.group_notify);

			switch (packet.group_notify)
			{
				case GROUP_NOTIFY.NOT_JOIN:
					m_cMemory.RequestState[packet.Code] = RequestState.Success;
					break;

				default:
					m_cMemory.RequestState[packet.Code] = RequestState.Failed;
					break;
			}
		}

		//--------------------------
		// Event処理
		//--------------------------
		public void Event<T>(T packet) where T : PacketBase
		{
			PacketLog.Write(string.Format("{0}:Event({1}) ",
				 PacketLog.DateTimeNow(), (EventCode)packet.Code));

			m_cMemory.EventState[packet.Code] = EventState.Raised;

			if (m_cMemory.EventAction[packet.Code] != null)
			{
				m_cMemory.EventAction[packet.Code]();
			}
		}

		/// <summary>
		/// The handler runs before the registered callback, so the callback sees memory already
		/// updated from this event.
		/// </summary>
		public void Event<T>(T packet, Action<T> action) where T : PacketBase
		{
			PacketLog.Write(string.Format("{0}:Event({1}) ",
				 PacketLog.DateTimeNow(), (EventCode)packet.Code));

			m_cMemory.EventState[packet.Code] = EventState.Raised;

			// Called without a null check, so every caller must pass a handler.
			action(packet);

			if (m_cMemory.EventAction[packet.Code] != null)
			{
				m_cMemory.EventAction[packet.Code]();
			}
		}

		/// <summary>
		/// Raises an event by code alone, for cases where no packet object was built.
		/// </summary>
		public void Event(byte code)
		{
			PacketLog.Write(string.Format("{0}:Event({1}) ",
				PacketLog.DateTimeNow(), (EventCode)code));

			m_cMemory.EventState[code] = EventState.Raised;

			if (m_cMemory.EventAction[code] != null)
			{
				m_cMemory.EventAction[code]();
			}
		}

		public void OnEventResult(EvResult packet)
        {
			m_cMemory.m_gameResult.VictoryTeam	= packet.victory_team;
			m_cMemory.m_gameResult.VictoryType	= packet.victory_type;
			// GetPoint writes its points into m_gameResult by reference, after the victory team
			// and type are set.
			packet.GetPoint(ref m_cMemory.m_gameResult);

			m_cMemory.m_FieldMode				= packet.field_mode;
			m_cMemory.m_bSelfLeave				= packet.bSelfLeave;

			// Winning parties arrive as party indexes and are stored as party IDs; when the list
			// is null the earlier winners are kept.
			if (packet.prizewinner_pid != null)
            {
				m_cMemory.m_gameResult.prizewinner_pid	= packet.prizewinner_pid.Select(pid => m_cMemory.PartyIndexToID(pid)).ToArray();
			}
		}

		public void OnEventReadyToEntry(EvC2ClReadyToEntry packet)
		{
			// A result of 1 is treated as success; any other value only clears m_matchingComplete
			// and leaves the earlier pass and address.
			if (packet.result == 1)
			{
				m_cMemory.m_matchingComplete = true;
				m_cMemory.m_entryPass = packet.entry_pass;
				// Joins the event's address with the port stored at C2 login to form the game
				// server address.
				m_cMemory.m_gsvAddress = packet.strAddress + m_cMemory.m_gsvPort;
                m_cMemory.m_gsvName = packet.strServiceName;
			}
			else
            {
				m_cMemory.m_matchingComplete = false;
			}
		}

		public void OnEventNPCAssign(EvNPCAssign packet)
		{
			// When list_npc is null the earlier assignments are kept; otherwise the list is
			// rebuilt from scratch.
			if (packet.list_npc != null)
			{
				string npcids = string.Empty;
				m_cMemory.m_assignedParties.Clear();
				for (int i = 0, iMax = packet.list_npc.Length; i < iMax; ++i)
				{
					int partyID = m_cMemory.PartyIndexToID(packet.list_npc[i]);
					npcids += partyID + " ";
					// Each party index is converted to an ID and then to its string form before
					// being stored; the IDs are also collected for the log line.
					m_cMemory.m_assignedParties.Add(CDef.PartyID_ItoS(partyID));
				}
                PacketLog.Write("MYNPCLIST:" + npcids);
            }
		}

        public void OnEventBattleMember(PlayerDataBattleMember packet)
        {
			// Event form of the battle-member handling: it registers the member under its user-ID
			// string only when that key is not already present.
			string userName = CDef.UserID_ItoS(packet.user_id, packet.player_type);
            if (!m_cMemory.m_dictBattleMember.ContainsKey(userName))
			{
				m_cMemory.m_dictBattleMember.Add(userName, packet);
			}

			// CPU の場合
			if (packet.player_type == ePLAYERTYPE.NULL_PLAYER)
			{
				userName = CDef.UserID_ItoS(packet.user_id, ePLAYERTYPE.NPC);
                if (!m_cMemory.m_dictBattleMember.ContainsKey(userName))
                {
					m_cMemory.m_dictBattleMember.Add(userName, packet);
				}

				// 参加順も保存
				if (!m_cMemory.m_joinOrder.Contains(packet.user_id))
				{
					// Unlike OperationBattleMember, which inserts at the front, members from this
					// event are appended in arrival order.
					m_cMemory.m_joinOrder.Add(packet.user_id);
				}
			}
        }

		public void OnEventStamp(EvStamp packet)
        {
			m_cMemory.m_stampID				= packet.stamp_id;
			// The fixed-point coordinates are converted to floats and written into the stored
			// stamp position.
			m_cMemory.m_stampPos.Set(CFixedPoint.ToFloat(packet.x),
									CFixedPoint.ToFloat(packet.y),
									CFixedPoint.ToFloat(packet.z));
		}

		public void OnEventEmotion(EvEmotion packet)
        {
			m_cMemory.m_emotionID			= packet.emotion_id;
			// The party index from the event is stored as a party ID, matching the other party
			// fields in memory.
			m_cMemory.m_emotionPartyID		= m_cMemory.PartyIndexToID(packet.party_id);
		}

		public void OnEventForcedLeave(EvForcedLeave packet)
        {
			// 強制退場完了
			m_cMemory.m_forceLeaveCause = packet.cause;
		}

		/// <summary>
		/// Handles group changes: a member update replaces the whole member list, and BEGIN records
		/// that the group battle has started.
		/// </summary>
		public void OnEventGroupNotify(EvC2ClGroupNotify packet)
		{
			switch (packet.group_notify)
			{
				case GROUP_NOTIFY.GN_UPDATE_MENBER:
					{
						//メンバー情報を更新
						if (m_cMemory.m_groupMemberList == null)
						{
							m_cMemory.m_groupMemberList = new List<GroupMember>();
						}
						else
						{
							m_cMemory.m_groupMemberList.Clear();
						}
						// list_name, list_level and list_face are read at the same index as
						// list_user, so they must be at least as long as it.
						for (int i = 0; i < packet.list_user.Length; i++)
						{
							GroupMember member = new GroupMember();

							member.user_id = packet.list_user[i];
							member.name = packet.list_name[i];
							member.level = packet.list_level[i];
							member.icon = packet.list_face[i];

							m_cMemory.m_groupMemberList.Add(member);
						}

						// Group limits apply only when bGroupLimited is set; a limit with no value
						// in the event leaves the stored limit unchanged.
						if (packet.bGroupLimited)
						{
							if (packet.map_no.HasValue)
							{
								m_cMemory.m_groupMapNo = packet.map_no.Value;
							}
							if (packet.max_user.HasValue)
							{
								m_cMemory.m_groupMaxUser = packet.max_user.Value;
							}
							if (packet.npc_lv.HasValue)
							{
								m_cMemory.m_groupNpcLv = packet.npc_lv.Value;
							}

							//部隊一覧
							m_cMemory.m_groupLstBlue.Clear();
							for (int i = 0; i < packet.list_team_blue.Length; i++)
							{
								m_cMemory.m_groupLstBlue.Add(packet.list_team_blue[i]);
							}
							//部隊一覧
							m_cMemory.m_groupLstRed.Clear();
							for (int i = 0; i < packet.list_team_red.Length; i++)
							{
								m_cMemory.m_groupLstRed.Add(packet.list_team_red[i]);
							}
						}
					}
					break;

				case GROUP_NOTIFY.BEGIN:
					//戦闘開始
					m_cMemory.m_groupState = GROUP_NOTIFY.BEGIN;
					break;

				default:
					// Other notify values are logged as errors and change no group state.
					PacketLog.Error("OnEventGroupNotify:unexpected notify: " + packet.group_notify);
					break;
			}
		}

		/// <summary>
		/// Marks grouping as finished, sets the briefing users and stores the battle members sent
		/// with the start request.
		/// </summary>
		public void OnEventReadyGame(EvReadyGame packet)
		{
			m_cMemory.m_bEndGrouping = true;
			m_cMemory.SetBriefingUser(packet.list_user, packet.list_player_type);

            if (packet.player_data != null)
            {
				foreach (Dictionary<byte, object> battleMembers in (Dictionary<byte, object>[])packet.player_data)
				{
					PlayerDataBattleMember data = new PlayerDataBattleMember();
					data.SetValue(battleMembers);

					string userName = CDef.UserID_ItoS(data.user_id, data.player_type);
					// Assigning through the indexer replaces existing entries, so the data sent at
					// game start wins over members stored earlier, unlike the Add-if-absent
					// handling elsewhere.
					m_cMemory.m_dictBattleMember[userName] = data;

					// CPU の場合
					if (data.player_type == ePLAYERTYPE.NULL_PLAYER)
					{
						userName = CDef.UserID_ItoS(data.user_id, ePLAYERTYPE.NPC);
						// CPU members are also stored under their NPC key, keeping both lookups
						// pointing at the same data.
						m_cMemory.m_dictBattleMember[userName] = data;
					}
				}
			}
		}
    }
}
