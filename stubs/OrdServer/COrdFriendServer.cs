// Stand-in for the game's friend server (Ord.FriendServer): rivals and Facebook support (PC_FS_*).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.PlayerData;

namespace Ord.Server
{
	/// <summary>
	/// The friend server: keeps who follows or blocks whom among its accounts and answers the lists, counts,
	/// details and searches by player id from them and from the accounts' player data. Facebook support has no
	/// friends here: its list is empty, sending and resetting succeed.
	/// </summary>
	public class COrdFriendServer : COrdServerApplication
	{
		/// <summary>Each user's relation to the users it has set one for.</summary>
		private readonly Dictionary<int, Dictionary<int, eRivalStatus>> m_dicRelation = new Dictionary<int, Dictionary<int, eRivalStatus>>();

		public COrdFriendServer(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			Dictionary<byte, object> dicParam = cRequest.Parameters;
			switch ((PacketCode)cRequest.OperationCode)
			{
				case PacketCode.PC_FS_CL_RIVAL_LIST:
					{
						ReqFsClRivalList cReq = new ReqFsClRivalList(dicParam);
						return Answer(RivalList(cReq.user_id, (eRivalStatus)cReq.status));
					}
				case PacketCode.PC_FS_CL_RIVAL_UPDATE:
					{
						ReqFsClRivalUpdate cReq = new ReqFsClRivalUpdate(dicParam);
						ResFsClRivalUpdate cRes = new ResFsClRivalUpdate { result = eRESULT_RIVAL.NOT_FOUND };
						if (cReq.target_id != cReq.user_id && m_cServer.Accounts.PlayerData.GetPlayerData(cReq.target_id) != null)
						{
							Relations(cReq.user_id)[cReq.target_id] = (eRivalStatus)cReq.status;
							cRes.result = eRESULT_RIVAL.OK;
						}
						return Answer(cRes);
					}
				case PacketCode.PC_FS_CL_RIVAL_COUNT:
					{
						ReqFsClRivalCount cReq = new ReqFsClRivalCount(dicParam);
						return Answer(new ResFsClRivalCount
						{
							cnt_follow = Count(cReq.user_id, eRivalStatus.FOLLOW),
							cnt_follower = Count(cReq.user_id, eRivalStatus.FOLLOWER),
							cnt_blacklist = Count(cReq.user_id, eRivalStatus.BLACK),
						});
					}
				case PacketCode.PC_FS_CL_RIVAL_DETAIL:
					{
						ReqFsClRivalDetail cReq = new ReqFsClRivalDetail(dicParam);
						PlayerDataSet cTarget = m_cServer.Accounts.PlayerData.GetPlayerData(cReq.target_id);
						return (cTarget == null) ? Error(cRequest.OperationCode, eRETURN_CODE.ERROR) : Answer(RivalDetail(cReq.user_id, cTarget));
					}
				case PacketCode.PC_FS_CL_RIVAL_SEARCH:
					{
						ReqFsClRivalSearch cReq = new ReqFsClRivalSearch(dicParam);
						ResFsClRivalSearch cRes = new ResFsClRivalSearch { result = eRESULT_RIVAL.NOT_FOUND };
						foreach (int iTarget in m_cServer.Accounts.PlayerData.GetUserIDs())
						{
							if (PlayerID(iTarget) == cReq.player_id)
							{
								eRivalStatus eRelation;
								Relations(cReq.user_id).TryGetValue(iTarget, out eRelation);
								cRes = new ResFsClRivalSearch { result = eRESULT_RIVAL.OK, result_user_id = iTarget, status = eRelation };
							}
						}
						return Answer(cRes);
					}
				case PacketCode.PC_FS_CL_FB_SUPPORT_LIST:
					return Answer(NoEntries<ResFsClFbSupportList>());
				case PacketCode.PC_FS_CL_FB_SUPPORT_SEND:
					return Answer(new ResFsClFbSupportSend());
				case PacketCode.PC_FS_CL_FB_SUPPORT_DELETE:
					return Answer(new ResFsClFbSupportDelete());
				default:
					return Unknown(cRequest);
			}
		}

		/// <summary>The player id the client shows for the user (as its home town shows it).</summary>
		public static string PlayerID(int iUserID)
		{
			return Utility.UserId2PlayerId(iUserID, "01", 2);
		}

		private Dictionary<int, eRivalStatus> Relations(int iUserID)
		{
			Dictionary<int, eRivalStatus> dicRelation;
			if (!m_dicRelation.TryGetValue(iUserID, out dicRelation))
			{
				dicRelation = m_dicRelation[iUserID] = new Dictionary<int, eRivalStatus>();
			}
			return dicRelation;
		}

		/// <summary>The users in the relation to the user: those it follows or blocks, or those following it.</summary>
		private List<int> Related(int iUserID, eRivalStatus eStatus)
		{
			List<int> lUser = new List<int>();
			if (eStatus == eRivalStatus.FOLLOWER)
			{
				foreach (KeyValuePair<int, Dictionary<int, eRivalStatus>> cPair in m_dicRelation)
				{
					eRivalStatus eOther;
					if (cPair.Value.TryGetValue(iUserID, out eOther) && eOther == eRivalStatus.FOLLOW)
					{
						lUser.Add(cPair.Key);
					}
				}
				return lUser;
			}
			foreach (KeyValuePair<int, eRivalStatus> cPair in Relations(iUserID))
			{
				if (cPair.Value == eStatus)
				{
					lUser.Add(cPair.Key);
				}
			}
			return lUser;
		}

		private int Count(int iUserID, eRivalStatus eStatus)
		{
			return Related(iUserID, eStatus).Count;
		}

		private ResFsClRivalList RivalList(int iUserID, eRivalStatus eStatus)
		{
			List<int> lUser = Related(iUserID, eStatus);
			ResFsClRivalList cRes = new ResFsClRivalList
			{
				status = (int)eStatus,
				list_user_id = lUser.ToArray(),
				list_relation = new int[lUser.Count],
				list_name = new string[lUser.Count],
				list_nickname = new int[lUser.Count],
				list_godlevel = new int[lUser.Count],
				list_face = new int[lUser.Count],
				list_message = new string[lUser.Count],
				list_is_online = new byte[lUser.Count],
				list_elapsed_time = new int[lUser.Count],
				list_player_id = new string[lUser.Count],
				list_face_aura = new int[lUser.Count],
			};
			for (int i = 0; i < lUser.Count; i++)
			{
				PlayerDataPlayer cPlayer = m_cServer.Accounts.PlayerData.GetPlayerData(lUser[i]).m_player;
				cRes.list_relation[i] = (int)eStatus;
				cRes.list_name[i] = cPlayer.name;
				cRes.list_nickname[i] = cPlayer.nickname ?? 0;
				cRes.list_godlevel[i] = cPlayer.num_godlevel ?? 0;
				cRes.list_face[i] = cPlayer.uid_face ?? 0;
				cRes.list_message[i] = cPlayer.message ?? string.Empty;
				cRes.list_player_id[i] = PlayerID(lUser[i]);
				cRes.list_face_aura[i] = cPlayer.uid_face_aura ?? 0;
			}
			return cRes;
		}

		/// <summary>The target's profile, deck and scores, and the user's relation to it.</summary>
		private ResFsClRivalDetail RivalDetail(int iUserID, PlayerDataSet cTarget)
		{
			PlayerDataBattleMember cDeck = cTarget.CreateBattleMemberData(true);
			PlayerDataScore cScore = cTarget.m_score.GetData();
			int iTarget = cTarget.m_player.user_id ?? 0;
			eRivalStatus eRelation;
			Relations(iUserID).TryGetValue(iTarget, out eRelation);
			return new ResFsClRivalDetail
			{
				target_id = iTarget,
				relation = (int)eRelation,
				name = cTarget.m_player.name,
				nickname = cTarget.m_player.nickname ?? 0,
				godlevel = cTarget.m_player.num_godlevel ?? 0,
				face = cTarget.m_player.uid_face ?? 0,
				message = cTarget.m_player.message ?? string.Empty,
				player_id = PlayerID(iTarget),
				face_aura = cTarget.m_player.uid_face_aura ?? 0,
				cnt_follow = Count(iTarget, eRivalStatus.FOLLOW),
				cnt_follower = Count(iTarget, eRivalStatus.FOLLOWER),
				deck_no = cTarget.m_player.set_corps_no ?? 0,
				aryGrowth = cDeck.aryGrowth,
				aryCollectNo = cDeck.aryCollectNo,
				aryPotential = cDeck.aryPotential,
				aryExPotential0 = cDeck.aryExPotential0,
				aryExPotential1 = cDeck.aryExPotential1,
				aryExPotential2 = cDeck.aryExPotential2,
				aryExPotential3 = cDeck.aryExPotential3,
				arySkin = cDeck.arySkin,
				aryUnitAura = cDeck.aryUnitAura,
				aryScoreKey = cScore.ary_mid,
				aryScoreVal = cScore.ary_value,
			};
		}
	}
}
