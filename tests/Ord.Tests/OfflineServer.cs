using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Component;
using Ord.Component.GameSystem;
using Ord.Component.Handlers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ord.Tests
{
	/// <summary>
	/// The client's offline server as COfflineSV starts it and CHandlerManager drives it: requests are
	/// rebuilt from their parameters with SetValue, the handler is called, and the reply is read back
	/// from its packet.
	/// </summary>
	public class OfflineServer
	{
		/// <summary>
		/// A connection that keeps the events the server sends, as the client's proxy peer queues them.
		/// </summary>
		public class Peer : IOrdPeer
		{
			public int UserID { get; set; }
			public bool Connected { get { return true; } }
			public List<PacketBase> Events = new List<PacketBase>();
			public void SendEvent(PacketBase packet) { Events.Add(packet); }
			public void SendEvent(EventCode code) { }
		}

		public const int FieldNo = 0;
		private static int s_iLastUserID = 100000;

		public readonly LobbyHandler Lobby = new LobbyHandler();
		public readonly FieldHandler Field = new FieldHandler();
		public readonly DebugToolHandler DebugTool = new DebugToolHandler();

		public OfflineServer()
		{
			new FieldCtrl().OfflineInitialize();
			FieldCtrl.Instance.AddOfflineField(FieldNo, eTeamAllocType.Normal);
		}

		/// <summary>
		/// Enters a new user as the client's match entry does (the server's data outlives one test,
		/// so every user is new, numbered apart from the servers' stand-in's accounts).
		/// </summary>
		public User Enter()
		{
			int userID = ++s_iLastUserID;
			ServerData.Instance.m_SessionMgr.InsertSession(userID, DateTime.Now, 0, string.Empty, ePLATFORM.UNKNOWN);
			ServerData.Instance.m_GameParamMgr.Add(userID, new GameParam { m_fieldNo = FieldNo, m_entryPass = "offline" });
			var playerData = new PlayerDataSet();
			playerData.m_player = new PlayerDataPlayer { user_id = userID, name = "tester", num_godlevel = 1, set_corps_no = 0 };
			playerData.m_battlemember = new PlayerDataBattleMember { user_id = userID, playerName = "tester" };
			playerData.m_battlemember_troops = new Dictionary<byte, object>[0];
			ServerData.Instance.m_PlayerDataMgr.AddPlayerData(userID, playerData);
			FieldCtrl.Instance.GetField(FieldNo).ReserveJoin(userID);
			return new User(this, userID);
		}

		/// <summary>
		/// Sends the request's parameters through SetValue into a new request, runs the handler and reads
		/// the reply back from its packet with its return code.
		/// </summary>
		public static TRes Call<TReq, TRes>(TReq sent, Func<TReq, TRes> handler)
			where TReq : PacketBase, new() where TRes : ResPacketBase, new()
		{
			var received = new TReq();
			received.SetValue(sent.GetPacket());
			TRes reply = handler(received);
			var back = new TRes();
			Assert.True(back.SetValue(reply.GetPacket(), reply.Result) || reply.Result != 0);
			return back;
		}

		public class User
		{
			public readonly OfflineServer Server;
			public readonly int UserID;
			public readonly Peer ClientPeer = new Peer();

			public User(OfflineServer server, int userID)
			{
				Server = server;
				UserID = userID;
			}

			public ResLogin Login(string entryPass = "offline")
			{
				return Call(new ReqLogin { user_id = UserID, entry_pass = entryPass }, r => Server.Lobby.ActLogin(r, ClientPeer));
			}

			/// <summary>
			/// Logs in and joins the anteroom and the field, as the client does before a battle.
			/// </summary>
			public ResFieldJoin Join()
			{
				Assert.Equal(0, Login().Result);
				ResAnteroomJoin ante = Call(new ReqAnteroomJoin { is_tutorial_compleate = true }, r => Server.Field.ActAnteroomJoin(UserID, r));
				Assert.Equal(0, ante.Result);
				return Call(new ReqFieldJoin { check_id = ante.check_id }, r => Server.Field.ActFieldJoin(UserID, r));
			}

			public ResUnitUpdate UnitUpdate(byte partyNo, short x)
			{
				var req = new ReqUnitUpdate
				{
					list_PartyID = new byte[] { partyNo }, list_PosX = new short[] { x }, list_PosY = new short[] { 7 },
					list_Angle = new short[] { 90 }, list_Tap = new int[] { 0 }, list_lag_compensation = new int[] { 0 },
				};
				return Call(req, r => Server.Field.ActUnitUpdate(UserID, r));
			}

			public ResFieldState FieldState()
			{
				return Call(new ReqFieldState(), r => Server.Field.GetFieldState(UserID, r));
			}

			/// <summary>
			/// Leaves the field; the last user also closes the offline field, as the client's leave does.
			/// </summary>
			public ResFieldLeave Leave(bool closeField = true)
			{
				var res = Call(new ReqFieldLeave(), r => Server.Field.ActFieldLeave(ClientPeer, UserID, r));
				ServerData.Instance.RemoveUserData(UserID);
				if (closeField)
					FieldCtrl.Instance.RemoveOfflienField(FieldNo);
				return res;
			}
		}
	}
}
