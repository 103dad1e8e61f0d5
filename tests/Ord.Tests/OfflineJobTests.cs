/*
 * Drives the offline server's lobby and field handlers as the client's offline mode calls them,
 * through OfflineServer.Call, so each request and reply makes a round trip through its packet.
 * Checks cover return codes, field state and the events queued on the user's test peer. The field
 * tests each build a new OfflineServer, which makes a new FieldCtrl with field 0, and enter fresh
 * users into it. Their calls keep an order: Enter, then Login or Join, then unit updates, then
 * field updates. The last tests only check that single packets and packet collections read back
 * their values.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Linq;
using Garnorex.Photon.Packet;
using Ord.Common;
using Ord.Common.Packet;
using Ord.Common.PlayerData;
using Ord.Component.GameSystem;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The jobs of the offline server, through the handlers as the client's offline mode calls them.
	/// </summary>
	public class OfflineJobTests
	{
		[Fact]
		public void PingIsAnswered()
		{
			var user = new OfflineServer().Enter();
			// Ping needs no login: Enter only registers the session, game parameters and player
			// data and reserves the field place.
			ResPingPong res = OfflineServer.Call(new ReqPingPong(), user.Server.Lobby.ActPingPong);
			Assert.Equal(0, res.Result);
		}

		[Fact]
		public void LoginTakesOnlyTheEntryPass()
		{
			var user = new OfflineServer().Enter();
			// Enter sets the entry pass to "offline", so this pass is refused and the peer's
			// UserID stays 0.
			Assert.Equal((short)eRETURN_CODE.ERROR, user.Login("wrong").Result);
			Assert.Equal(0, user.ClientPeer.UserID);

			Assert.Equal(0, user.Login().Result);
			Assert.Equal(user.UserID, user.ClientPeer.UserID);
		}

		[Fact]
		public void AnteroomFieldUnitStateAndLeave()
		{
			var user = new OfflineServer().Enter();
			// Join logs in, joins the anteroom, then joins the field with the anteroom's check_id.
			ResFieldJoin join = user.Join();
			Assert.Equal(0, join.Result);
			Assert.Equal(eTEAMID.WEST_TEAM, join.team_id);
			Assert.Equal(FieldMode.FieldMode_1P, join.field_mode);
			// The first user in the field is asked for the initial positions.
			Assert.Contains(user.ClientPeer.Events, e => e is EvInitPos);

			// The party number from the join is the user's own slot, placed here at x 120.
			Assert.Equal(0, user.UnitUpdate((byte)join.party_no, 120).Result);
			ResFieldState state = user.FieldState();
			Assert.Equal(FieldState.WAIT, state.state);
			Assert.Equal(user.UserID, state.list_user[join.party_no]);
			Assert.Equal((byte)ePLAYERTYPE.HUMAN_PLAYER, state.list_player_type[join.party_no]);

			// Leave with its default also removes the user's data and closes field 0, so GetField
			// returns null and FieldState answers ERROR.
			Assert.Equal(0, user.Leave().Result);
			Assert.Equal(0, user.ClientPeer.UserID);
			Assert.Null(FieldCtrl.Instance.GetField(OfflineServer.FieldNo));
			Assert.Equal((short)eRETURN_CODE.ERROR, user.FieldState().Result);

			// A user still in the game's data whose field is closed is answered ERROR.
			user = new OfflineServer().Enter();
			// The new OfflineServer rebuilt field 0; removing it while the user's game data stays
			// checks the closed-field path.
			user.Join();
			FieldCtrl.Instance.RemoveOfflienField(OfflineServer.FieldNo);
			Assert.Equal((short)eRETURN_CODE.ERROR, user.FieldState().Result);
		}

		[Fact]
		public void BattleRunsToItsResult()
		{
			var user = new OfflineServer().Enter();
			ResFieldJoin join = user.Join();
			user.UnitUpdate((byte)join.party_no, 120);

			// After the unit is placed, one update moves the field from WAIT to GAME and queues
			// EvReadyGame.
			FieldCtrl.Instance.OfflineUpdate();
			Assert.Equal(FieldState.GAME, user.FieldState().state);
			Assert.Contains(user.ClientPeer.Events, e => e is EvReadyGame);
			FieldCtrl.Instance.OfflineUpdate();
			Assert.Equal(0, user.UnitUpdate((byte)join.party_no, 130).Result);

			var submit = new ReqResultSubmit { victory_team = join.team_id, victory_type = eVICTORY_TYPE.PERFECT, battle_point = 500, rank = 1 };
			Assert.Equal(0, OfflineServer.Call(submit, r => user.Server.Field.ActResultSubmit(user.UserID, r)).Result);
			// At most five updates are run, stopping as soon as an EvResult is queued.
			for (int i = 0; i < 5 && !user.ClientPeer.Events.Any(e => e is EvResult); i++)
			{
				FieldCtrl.Instance.OfflineUpdate();
			}

			// The client reads the result event back from its packet.
			var result = new EvResult();
			// Last() takes the newest EvResult; its packet is parsed as the client parses it.
			Assert.True(result.SetValue(user.ClientPeer.Events.OfType<EvResult>().Last().GetPacket()));
			var game = new GAME_RESULT();
			result.GetPoint(ref game);
			Assert.Equal(join.team_id, result.victory_team);
			Assert.Equal(eVICTORY_TYPE.PERFECT, result.victory_type);
			Assert.Equal(500, game.BattlePoint);
			Assert.Equal(user.UserID, game.SubmitUser);
			// Once the result is sent the field is back in WAIT.
			Assert.Equal(FieldState.WAIT, user.FieldState().state);
		}

		[Fact]
		public void MatchingPointRequestKeepsEventAndPlayerData()
		{
			var sent = new ReqPlayerDataMatchingPoint { user_id = 5, session_key = "key", event_id = 3, player_data = new Dictionary<byte, object> { { 0, 1 } } };
			var received = new ReqPlayerDataMatchingPoint();
			Assert.True(received.SetValue(sent.GetPacket()));
			Assert.Equal(3, received.event_id);
			Assert.Equal(1, received.player_data[0]);
		}

		/// <summary>The event's settings block reads back; a block holding another class is refused before that class is built.</summary>
		[Fact]
		public void SysParamEventReadsItsSettingsAndRefusesAnotherClass()
		{
			var sent = new EvC2GsUpdateSysParam();
			sent.SetClsEventDictionary(new clsEmEventDictionary());
			var received = new EvC2GsUpdateSysParam();
			Assert.True(received.SetValue(sent.GetPacket()));
			Assert.NotNull(received.GetClsEventDictionary());
			using (var ms = new MemoryStream())
			{
#pragma warning disable SYSLIB0011
				// BuiltMark counts its constructions in s_iBuilt; this block holds it where a
				// clsEmEventDictionary is expected.
				new BinaryFormatter().Serialize(ms, new ClientLocalSaveTests.BuiltMark());
#pragma warning restore SYSLIB0011
				received.event_data = ms.ToArray();
			}
			Assert.ThrowsAny<Exception>(() => received.GetClsEventDictionary());
			Assert.Equal(0, ClientLocalSaveTests.BuiltMark.s_iBuilt);
		}

		[Fact]
		public void PacketCollectionIsStoredAndReadBack()
		{
			var collection = new PacketCollection();
			// Packets of two kinds, an event and a request, share one collection.
			collection.StorePackets(new PacketBase[] { new EvForcedLeave { cause = eFORCELEAVE_CAUSE.CLOSE }, new ReqFieldJoin { check_id = 3 } });

			var received = new PacketCollection();
			Assert.True(received.SetValue(collection.GetPacket()));
			PacketCollection.EventData[] events = received.GetEventDataArray();
			Assert.True(received.IsValid);

			var leave = new EvForcedLeave();
			// Each entry keeps its Parameters and Code; the second entry is read through
			// ReqFieldJoin's parameter constructor.
			Assert.True(leave.SetValue(events[0].Parameters));
			Assert.Equal(eFORCELEAVE_CAUSE.CLOSE, leave.cause);
			Assert.Equal(new ReqFieldJoin().Code, events[1].Code);
			Assert.Equal(3, new ReqFieldJoin(events[1].Parameters).check_id);
		}
	}
}
