// Stand-in for the game's player-data server (Ord.PlayerDataServer): every PC_PDATA_* and PC_DS_* request.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Common.Rule;

namespace Ord.Server
{
	/// <summary>
	/// The player-data server. Every request carries the user and its session key. Reads answer from the
	/// account's PlayerDataSet; updates store into it through its own methods, which hold the rules (craft,
	/// growth, rewards, limits, the material tank). Where only the real server decides (gacha, shop,
	/// challenges, events), the answer is success with no entries; billing stays unpaid.
	/// </summary>
	public class COrdPlayerDataServer : COrdServerApplication
	{
		/// <summary>The share of each of the first two materials in the tank (the third takes the rest).</summary>
		private const float TANK_SHARE = 1f / 3f;

		public COrdPlayerDataServer(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			ReqPlayerData cReq = new ReqPlayerData(cRequest.OperationCode);
			cReq.SetValue(cRequest.Parameters);
			eRETURN_CODE eResult;
			COrdPlayerDataSet cData = (COrdPlayerDataSet)m_cServer.Accounts.Get(cReq.user_id, cReq.session_key, out eResult);
			if (cData == null)
			{
				return Error(cRequest.OperationCode, eResult);
			}
			Dictionary<byte, object> dicParam = cRequest.Parameters;
			switch ((PacketCode)cRequest.OperationCode)
			{
				// Reads.
				case PacketCode.PC_PDATA_PLAYER:
					return Answer(cRequest, cData.m_player);
				case PacketCode.PC_PDATA_TROOPS:
					return Answer(cRequest, cData.m_troops);
				case PacketCode.PC_PDATA_TROOPSORGANIZED:
					return Answer(cRequest, cData.m_units);
				case PacketCode.PC_PDATA_BATTLEMEMBER:
					return Answer(cRequest, cData.CreateBattleMemberData(true));
				case PacketCode.PC_PDATA_QUEST:
					return Answer(cRequest, cData.m_quest);
				case PacketCode.PC_PDATA_SCORE:
					return Answer(cRequest, cData.m_score.GetData());
				case PacketCode.PC_PDATA_ACHIEVEMENT:
					return Answer(cRequest, cData.m_achievement.GetData());
				case PacketCode.PC_PDATA_COLLECTION:
					return Answer(cRequest, cData.m_unit_collection.GetData());
				case PacketCode.PC_PDATA_NICKNAME:
					return Answer(cRequest, cData.m_nickname.GetData());
				case PacketCode.PC_PDATA_EMOTION:
					return Answer(cRequest, cData.m_emotion.GetData());
				case PacketCode.PC_PDATA_ITEM:
					return Answer(cRequest, cData.m_item.GetData());
				case PacketCode.PC_PDATA_UNITAURA:
					return Answer(cRequest, cData.m_unitaura.GetData());
				case PacketCode.PC_DS_CL_SHOP_INFO:
					return Answer(cRequest, cData.ShopInfo());

				// Updates of the player.
				case PacketCode.PC_PDATA_PLAYER_NAME_UPDATE:
					cData.UpdatePlayerName(new PlayerDataPlayer(cReq.player_data).name);
					return Answer(cRequest, null);
				case PacketCode.PC_PDATA_TUTORIAL_PROGRESS_UPDATE:
					cData.UpdateTutorialProgress((eFIRST_LANCH_FLAG)(new PlayerDataPlayer(cReq.player_data).st_tutorial_complete ?? 0));
					return Answer(cRequest, null);
				case PacketCode.PC_PDATA_FACE_ICON_UPDATE:
					cData.UpdateFaceIcon(new PlayerDataPlayer(cReq.player_data).uid_face ?? 0);
					return Answer(cRequest, null);
				case PacketCode.PC_PDATA_MESSAGE_UPDATE:
					cData.UpdateMessage(new PlayerDataPlayer(cReq.player_data).message);
					return Answer(cRequest, null);
				case PacketCode.PC_PDATA_NICKNAME_UPDATE:
					return cData.UpdatePlayerNickName(new PlayerDataPlayer(cReq.player_data).nickname ?? 0) ? Answer(cRequest, null) : Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
				case PacketCode.PC_PDATA_EMOTION_UPDATE:
					{
						PlayerDataPlayer cPlayer = new PlayerDataPlayer(cReq.player_data);
						cData.UpdateEmotion(cPlayer.stamp1 ?? 0, cPlayer.stamp2 ?? 0, cPlayer.stamp3 ?? 0);
						return Answer(cRequest, null);
					}
				case PacketCode.PC_PDATA_TROOPS_UPDATE:
					cData.UpdateTroops(new PlayerDataTroops(cReq.player_data));
					return Answer(cRequest, null);
				case PacketCode.PC_PDATA_SCORE_UPDATE:
					cData.UpdateScore(new PlayerDataScore(cReq.player_data));
					return Answer(cRequest, null);
				case PacketCode.PC_PDATA_ACHIEVEMENT_UPDATE:
					// The rule gives a mission's rewards from the reward table of the master data now loaded.
					RuleManager.Instance.RdReward.SetMasterData();
					cData.UpdateAchievement(new PlayerDataAchievement(cReq.player_data), true);
					return Answer(cRequest, null);
				case PacketCode.PC_DS_CL_SNS_POST_TWITTER:
					cData.UpdatePostSnsTwitter(DateTime.Now);
					return Answer(cRequest, null);
				case PacketCode.PC_DS_CL_SNS_POST_LOBI:
					cData.UpdatePostSnsLobi(DateTime.Now);
					return Answer(cRequest, null);

				// Quests.
				case PacketCode.PC_PDATA_QUEST_UPDATE:
					{
						List<int> lReward;
						string sSql;
						// The quest rewards' rules, from the master tables (read by now).
						RuleManager.Instance.Initialize();
						if (!cData.UpdateQuest(new PlayerDataQuest(cReq.player_data), out lReward, out sSql))
						{
							return Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
						}
						ResReward cRes = new ResReward(cRequest.OperationCode);
						cRes.list_reward = (lReward != null) ? lReward.ToArray() : null;
						return Answer(cRes);
					}
				case PacketCode.PC_PDATA_QUEST_START:
					return Answer(cRequest, null);
				case PacketCode.PC_DS_CL_OPENQUEST_PURCHASE:
					return COperationResponseFactory.CreateOperationResponse(cData.OpenQuestPurchase(new ReqDsOpenQuestPurchase(dicParam).quest_id));

				// Units.
				case PacketCode.PC_DS_CRAFT_UNIT:
					// The rule checks the craft against the servers' own tree.
					RuleManager.Instance.RdCraft.m_craftTree = m_cServer.CraftTree;
					return COperationResponseFactory.CreateOperationResponse(cData.CraftUnit(new ReqDsCraftUnit(dicParam).skin, 0));
				case PacketCode.PC_DS_DESTROY_UNIT:
					return COperationResponseFactory.CreateOperationResponse(cData.DestroyUnit(new ReqDsDestroyUnit(dicParam).list_serial));
				case PacketCode.PC_DS_GROW_UNIT:
					{
						ReqDsGrowUnit cGrow = new ReqDsGrowUnit(dicParam);
						return COperationResponseFactory.CreateOperationResponse(cData.GrowUnit(cGrow.serial, cGrow.potential, cGrow.level, false));
					}
				case PacketCode.PC_DS_ADD_EXTRA_POTENTIAL:
					{
						ReqDsAddExtraPotential cAdd = new ReqDsAddExtraPotential(dicParam);
						return COperationResponseFactory.CreateOperationResponse(cData.AddExtraPotential(cAdd.serial, cAdd.lv));
					}
				case PacketCode.PC_DS_SET_UNIT_STATUS:
					{
						ReqDsSetUnitStatus cStatus = new ReqDsSetUnitStatus(dicParam);
						return cData.SetUnitStatus(cStatus.list_serial, cStatus.list_status) ? Answer(cRequest, null) : Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
					}
				case PacketCode.PC_DS_UPGRADE_MATERIAL_TANK:
					return COperationResponseFactory.CreateOperationResponse(cData.UpgradeMaterialTank());
				// The material tank: what the player's god level fills it with, split by PlayerDataSet's rule
				// in equal shares (the real server's split rates are its own setting), in the season it is taken.
				case PacketCode.PC_DS_TAKE_MATERIAL:
					{
						ResDsTakeMaterial cRes = cData.TakeMaterialFromTank(TANK_SHARE, TANK_SHARE, TANK_SHARE, TANK_SHARE);
						if (cRes == null)
						{
							return Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
						}
						cRes.season_id = cData.m_player.num_game_season ?? 0;
						return COperationResponseFactory.CreateOperationResponse(cRes);
					}

				// The token shop: the price in event tokens and the goods from its master, given as the
				// item box gives.
				case PacketCode.PC_DS_CL_TOKEN_SHOP:
					return TokenShop(cRequest, cData, new ReqDsClTokenShop(dicParam).id);

				// The item box (the base PlayerDataSet never fills it; the data file may): what it holds, and its
				// entries taken out.
				case PacketCode.PC_DS_CL_ITEMBOX_LIST:
					{
						ResDsClItemboxList cRes = NoEntries<ResDsClItemboxList>();
						cRes.list_serial = cData.m_item_box.list_serial ?? cRes.list_serial;
						cRes.list_mid_subject = cData.m_item_box.list_subject ?? cRes.list_mid_subject;
						cRes.list_mid_category = cData.m_item_box.list_category ?? cRes.list_mid_category;
						cRes.list_mid_item = cData.m_item_box.list_item ?? cRes.list_mid_item;
						cRes.list_number = cData.m_item_box.list_number ?? cRes.list_number;
						cRes.list_num_mon = cData.m_item_box.list_num_mon ?? cRes.list_num_mon;
						cRes.list_num_day = cData.m_item_box.list_num_day ?? cRes.list_num_day;
						return Answer(cRes);
					}
				case PacketCode.PC_DS_CL_ITEMBOX_GET:
					return Answer(TakeItemBox(cData, new ReqDsClItemboxGet(dicParam).list_item_id));

				// Decided by the real server only: success with no entries.
				case PacketCode.PC_PDATA_MATCHING_POINT:
					return Answer(new PlayerDataMatchingPoint { mkey_point = string.Empty });
				case PacketCode.PC_C2_CL_OEPN_EVENTLIST:
					return Answer(NoEntries<ResC2ClOpenEventList>());
				case PacketCode.PC_DS_CL_NORMAL_GACHA_INFO:
					{
						// The gachas the master data lists (the prize house reads the first by index), each with no
						// prizes (the real server picks them and their stock), open until tomorrow in the servers'
						// time (UTC+9).
						List<int> liID = new List<int>(MGachaListMaster.Instance.GetIDs());
						ResDsNormalGachaInfo cRes = NoEntries<ResDsNormalGachaInfo>();
						cRes.gacha_id = liID.ToArray();
						cRes.list_item = new int[liID.Count][];
						cRes.list_item_max_stock = new int[liID.Count][];
						cRes.list_item_stock = new int[liID.Count][];
						cRes.date_end = new long[liID.Count];
						for (int i = 0; i < liID.Count; i++)
						{
							cRes.list_item[i] = cRes.list_item_max_stock[i] = cRes.list_item_stock[i] = new int[0];
							cRes.date_end[i] = (DateTime.UtcNow + TimeSpan.FromHours(9) + TimeSpan.FromDays(1)).Ticks;
						}
						return Answer(cRes);
					}
				case PacketCode.PC_DS_CL_NORMAL_GACHA:
					return Answer(NoEntries<ResDsNormalGacha>());
				case PacketCode.PC_DS_CL_EXCHANGE_GACHA_TICKET:
					return Answer(NoEntries<ResDsClExchangeGachaTicket>());
				case PacketCode.PC_DS_CL_FB_SUPPORT_RECV:
					return Answer(NoEntries<ResDsClFbSupportRecv>());
				case PacketCode.PC_DS_CL_SEASON_INFO:
					return Answer(new ResDsClSeasonInfo { season_id = cData.m_player.num_game_season ?? 0 });
				case PacketCode.PC_DS_CL_CHALLENGE_INFO:
					{
						ResDsClChallengeInfo cRes = NoEntries<ResDsClChallengeInfo>();
						// The three daily challenge kinds (tank, assist, strike): none set (the real server picks
						// them), started now in the servers' time (UTC+9, as CLeftTimeMan reads it).
						long lNow = (DateTime.UtcNow + TimeSpan.FromHours(9)).Ticks;
						cRes.daily_challenge_id = new int[Constant.NUM_DAILY_CHALLENGE];
						cRes.daily_count = new int[Constant.NUM_DAILY_CHALLENGE];
						cRes.daily_start_time = new long[] { lNow, lNow, lNow };
						cRes.num_login_bonus = cData.m_player.pt_loginbonus_counter ?? 0;
						cRes.event_boost = cData.m_player.event_boost ?? 0;
						cRes.event_boost_end_time = cData.m_player.l_event_boost_update_date;
						cRes.ex_potential_point_rate = cData.ExPotentialPointRate;
						return Answer(cRes);
					}
				// The store box (purchases and promotions): nothing is ever bought.
				case PacketCode.PC_DS_CL_UPDATE_STOREBOX:
					{
						ResDsClUpdateStorebox cRes = NoEntries<ResDsClUpdateStorebox>();
						cRes.result_tankboost = NoEntries<ResDsTakeMaterial>().GetPacket();
						return Answer(cRes);
					}
				default:
					return Unknown(cRequest);
			}
		}

		/// <summary>
		/// Exchanges the player's event tokens for the goods of the token shop's entry: refused when the
		/// entry is unknown, the tokens are short, or the goods do not fit.
		/// </summary>
		private static OperationResponse TokenShop(OperationRequest cRequest, PlayerDataSet cData, int iID)
		{
			MTokenShopMasterData cShop;
			int iToken = cData.m_player.pt_event_token ?? 0;
			if (!MTokenShopMaster.Instance.TryGetMasterData(iID, out cShop) || iToken < cShop.Token_price
				|| !cData.GiveItemBox(cShop.T_shop_item_category, cShop.T_shop_item_id, cShop.T_shop_num_of_item, false, 0))
			{
				return Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
			}
			cData.m_player.pt_event_token = iToken - cShop.Token_price;
			return Answer(new ResDsClTokenShop { token = iToken - cShop.Token_price });
		}

		/// <summary>
		/// Takes the item box's entries of those serials out: each is given to the player as the item box
		/// gives (result 1), or stays in the box when it is unknown or a limit keeps it (result 0).
		/// </summary>
		private static ResDsClItemboxGet TakeItemBox(PlayerDataSet cData, int[] aiSerial)
		{
			PlayerDataItembox cBox = cData.m_item_box;
			int[] aiResult = new int[aiSerial.Length];
			HashSet<int> hsTaken = new HashSet<int>();
			for (int i = 0; i < aiSerial.Length; i++)
			{
				int iEntry = (cBox.list_serial != null) ? Array.IndexOf(cBox.list_serial, aiSerial[i]) : -1;
				if (iEntry >= 0 && !hsTaken.Contains(iEntry) && cData.GiveItemBox(cBox.list_category[iEntry], cBox.list_item[iEntry], cBox.list_number[iEntry], false, 0))
				{
					aiResult[i] = 1;
					hsTaken.Add(iEntry);
				}
			}
			cBox.list_serial = Left(cBox.list_serial, hsTaken);
			cBox.list_subject = Left(cBox.list_subject, hsTaken);
			cBox.list_category = Left(cBox.list_category, hsTaken);
			cBox.list_item = Left(cBox.list_item, hsTaken);
			cBox.list_number = Left(cBox.list_number, hsTaken);
			cBox.list_num_mon = Left(cBox.list_num_mon, hsTaken);
			cBox.list_num_day = Left(cBox.list_num_day, hsTaken);
			return new ResDsClItemboxGet { list_id = aiSerial, list_result = aiResult };
		}

		/// <summary>The list without the entries at the taken places.</summary>
		private static int[] Left(int[] aiList, HashSet<int> hsTaken)
		{
			if (aiList == null)
			{
				return null;
			}
			List<int> lLeft = new List<int>();
			for (int i = 0; i < aiList.Length; i++)
			{
				if (!hsTaken.Contains(i))
				{
					lLeft.Add(aiList[i]);
				}
			}
			return lLeft.ToArray();
		}
	}
}
