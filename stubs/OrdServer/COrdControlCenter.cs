// Stand-in for the game's control center (Ord.ControlCenter): login, matching and group rooms.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Component;
using Ord.Component.GameSystem;

namespace Ord.Server
{
	/// <summary>
	/// The control center: logs a sign-in in (the sign-in plug-in's own account for the token) and hands out
	/// this machine's address for every server; matches a player into a field of the game server through the
	/// game server's own matchmaking (CHandlerManager), with the player's own data; keeps group rooms.
	/// </summary>
	public class COrdControlCenter : COrdServerApplication
	{
		/// <summary>The group rooms by pass: the connections of their members.</summary>
		private readonly Dictionary<string, List<COrdServerPeer>> m_dicGroup = new Dictionary<string, List<COrdServerPeer>>();
		private int m_iGroupCount;

		public COrdControlCenter(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			eRETURN_CODE eResult;
			switch ((PacketCode)cRequest.OperationCode)
			{
				case PacketCode.PC_C2_CL_LOGIN:
					{
						ReqC2ClLogin cReq = new ReqC2ClLogin();
						cReq.SetValue(cRequest.Parameters);
						return COperationResponseFactory.CreateOperationResponse(Login(cPeer, cReq));
					}
				case PacketCode.PC_C2_CL_MATCHING_ENTRY:
					{
						ReqC2ClMatchingEntry cReq = new ReqC2ClMatchingEntry(cRequest.Parameters);
						PlayerDataSet cData = m_cServer.Accounts.Get(cReq.user_id, cReq.session_key, out eResult);
						return (cData == null) ? Error(cRequest.OperationCode, eResult) : Matching(cPeer, cRequest, cData);
					}
				case PacketCode.PC_C2_CL_GROUP_ENTRY:
					{
						ReqC2ClGroupEntry cReq = new ReqC2ClGroupEntry(cRequest.Parameters);
						return (m_cServer.Accounts.Get(cReq.user_id, cReq.session_key, out eResult) == null) ? Error(cRequest.OperationCode, eResult) : GroupEntry(cPeer, cReq.user_id, cReq.group_pass);
					}
				case PacketCode.PC_C2_CL_GROUP_CANCEL:
					{
						ReqC2ClGroupCancel cReq = new ReqC2ClGroupCancel(cRequest.Parameters);
						GroupLeave(cPeer, cReq.group_pass);
						return Answer(new ResC2ClGroupCancel { group_notify = GROUP_NOTIFY.NOT_JOIN });
					}
				case PacketCode.PC_C2_CL_GROUP_TEAM_ENRTRY:
					{
						ReqC2ClGroupEntryTeam cReq = new ReqC2ClGroupEntryTeam(cRequest.Parameters);
						return (m_cServer.Accounts.Get(cReq.user_id, cReq.session_key, out eResult) == null || !m_dicGroup.ContainsKey(cReq.group_pass ?? string.Empty))
							? Error(cRequest.OperationCode, eRETURN_CODE.ERROR) : Answer(cRequest, null);
					}
				default:
					return Unknown(cRequest);
			}
		}

		/// <summary>
		/// The account of the sign-in whose token the request carries (the sign-in plug-in tells the id of
		/// its token; an unknown token is refused), and the address and name of each server.
		/// </summary>
		private ResC2ClLogin Login(COrdServerPeer cPeer, ReqC2ClLogin cReq)
		{
			ResC2ClLogin cRes = new ResC2ClLogin();
			if (!cReq.IsValid || string.IsNullOrEmpty(cReq.garnorex_token) || cReq.garnorex_token != GarnorexAuthBinding_Android.GetGarnorexToken())
			{
				cRes.Result = (short)eRETURN_CODE.ERROR;
				return cRes;
			}
			string sSessionKey;
			cPeer.UserID = m_cServer.Accounts.Login(GarnorexAuthBinding_Android.GetGarnorexId(), out sSessionKey);

			string sAddress = COrdServer.HOST + ":" + COrdServer.PORT;
			cRes.user_id = cPeer.UserID;
			cRes.session_key = sSessionKey;
			// The data file's player is an account that exists already (past the tutorial), never a new one.
			cRes.b_create = false;
			cRes.strPlayerId = COrdFriendServer.PlayerID(cPeer.UserID);
			cRes.strPlayerDataServAddress = sAddress;
			cRes.strPlayerDataServName = COrdServer.PLAYER_DATA_SERVER;
			cRes.strRivalServAddress = sAddress;
			cRes.strRivalServName = COrdServer.FRIEND_SERVER;
			cRes.strRankingServAddress = sAddress;
			cRes.strRankingServName = COrdServer.RANKING_SERVER;
			cRes.strGsPort = COrdServer.PORT;
			cRes.function_disable_status = 0;
			return cRes;
		}

		/// <summary>
		/// Matches the player into a field of the game server: the game server's own matchmaking makes the
		/// session, the game parameters with the entry pass, the field and its driver and reserves the join;
		/// the player's own data then stands for the battle. The ready event names the game server here.
		/// </summary>
		private OperationResponse Matching(COrdServerPeer cPeer, OperationRequest cRequest, PlayerDataSet cData)
		{
			CHandlerManager cHandler = m_cServer.GameServer.RequestHandler;
			cHandler.SetUserID(cData.m_player.user_id ?? 0);
			if (new ReqC2ClMatchingEntry(cRequest.Parameters).event_id == 1)
			{
				// The world battle's field is the game server's own (the matchmaking below keeps a field it finds):
				// an online god-level field of every level with its map changer's map (the default world map, 2,
				// with no map schedule) and the ghosts of the ghost master's NPCs (read once the master data is),
				// ticked with the offline ones by the offline driver.
				if (ServerData.Instance.m_GhostMgr.m_lstDummyGhost.Count == 0)
				{
					ServerData.Instance.m_GhostMgr.CreateDummyGhostList();
				}
				Dictionary<int, clsEmMapCycle> dicMap = new Dictionary<int, clsEmMapCycle>();
				clsEmMatchRange cRange = new clsEmMatchRange { pt_lower = 0, pt_upper = int.MaxValue };
				FieldCtrl.Instance.AddField(0, false, cRange, FieldMode.GodLevel, 1, ref dicMap, null, 0, 540, 1);
			}
			ResC2ClMatchingEntry cRes = new ResC2ClMatchingEntry(cHandler.OnOperationRequest(new CCLPeer_Proxy(null, cHandler), cRequest).Parameters);
			cData.m_battlemember = cData.CreateBattleMemberData(true);
			cData.m_battlemember_troops = cData.CreateBattleMemberTroopsData();
			ServerData.Instance.m_PlayerDataMgr.AddPlayerData(cRes.user_id, cData);

			cRes.strAddress = COrdServer.HOST + ":";
			cRes.strServiceName = COrdServer.GAME_SERVER;
			cPeer.SendEvent(new EvC2ClReadyToEntry { result = 1, entry_pass = cRes.entry_pass, strAddress = cRes.strAddress, strServiceName = cRes.strServiceName });
			return Answer(cRes);
		}

		/// <summary>
		/// Joins the group room of the pass, or makes a new room when the pass is empty (its pass a group id
		/// from 10001, as the client takes no id under 10000); every member is told the members. An unknown
		/// pass is answered that its group id is wrong (FAILURE_GROUPID_NG), the client's own refusal.
		/// </summary>
		private OperationResponse GroupEntry(COrdServerPeer cPeer, int iUserID, string sPass)
		{
			cPeer.UserID = iUserID;
			ResC2ClGroupEntry cRes = new ResC2ClGroupEntry { group_pass = sPass, group_notify = GROUP_NOTIFY.GN_ENTRY_SUCCESS };
			if (string.IsNullOrEmpty(sPass))
			{
				cRes.group_pass = (10000 + ++m_iGroupCount).ToString();
				m_dicGroup[cRes.group_pass] = new List<COrdServerPeer>();
			}
			else if (!m_dicGroup.ContainsKey(sPass))
			{
				cRes.group_notify = GROUP_NOTIFY.FAILURE_GROUPID_NG;
				return Answer(cRes);
			}
			m_dicGroup[cRes.group_pass].Add(cPeer);
			NotifyMembers(cRes.group_pass);
			return Answer(cRes);
		}

		/// <summary>The member leaves the room, which stays open (its id can be searched) for the others.</summary>
		private void GroupLeave(COrdServerPeer cPeer, string sPass)
		{
			List<COrdServerPeer> lMember;
			if (sPass != null && m_dicGroup.TryGetValue(sPass, out lMember) && lMember.Remove(cPeer))
			{
				NotifyMembers(sPass);
			}
		}

		/// <summary>Tells every member of the room who its members are.</summary>
		private void NotifyMembers(string sPass)
		{
			List<COrdServerPeer> lMember = m_dicGroup[sPass];
			EvC2ClGroupNotify cEvent = new EvC2ClGroupNotify
			{
				group_notify = GROUP_NOTIFY.GN_UPDATE_MENBER,
				list_user = new int[lMember.Count],
				list_name = new string[lMember.Count],
				list_level = new int[lMember.Count],
				list_face = new int[lMember.Count],
			};
			for (int i = 0; i < lMember.Count; i++)
			{
				PlayerDataPlayer cPlayer = m_cServer.Accounts.PlayerData.GetPlayerData(lMember[i].UserID).m_player;
				cEvent.list_user[i] = lMember[i].UserID;
				cEvent.list_name[i] = cPlayer.name;
				cEvent.list_level[i] = cPlayer.num_godlevel ?? 0;
				cEvent.list_face[i] = cPlayer.uid_face ?? 0;
			}
			foreach (COrdServerPeer cMember in lMember)
			{
				cMember.SendEvent(cEvent);
			}
		}
	}
}
