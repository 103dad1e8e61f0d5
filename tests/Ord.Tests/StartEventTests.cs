using ExitGames.Client.Photon;
using Ord.Client.Menu;
using Ord.Client.Network;
using Ord.Common.Packet;
using Ord.Component.GameSystem;
using Ord.Server;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The event and group battles' menus played through the start from the battle gate's mode select.
	/// </summary>
	public class StartEventTests
	{
		private const string GATE = "Hometown Root/3DUI_Hometown/UI_NamePlate_Gate/Sprite";
		private const string SELECT = "UI Root/MenuPanel/BattleMode/UI_Home_BattlemodeSelect/";

		/// <summary>
		/// The event mode asks the servers for the open events (none: the event list stays covered) and shows
		/// the player's tokens; the token shop lists the master's goods, too dear for the player, and a long
		/// press on one opens its details.
		/// </summary>
		[Fact]
		public void EventMenuShowsNoEventAndTheTokenShopsGoods()
		{
			const string MENU = "UI Root/MenuPanel/BattleMode/UI_Home_BattleEventMenu/";
			const string ROW = MENU + "TokenExchangeItem/Gasha_Lineup/ScrollView/Items/Item00(Clone)/";
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap(GATE);
				cPlay.Click(SELECT + "Challenge_Sprite");
				// No event is open: the event list's button stays covered.
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_BattleMode_EventSelect") && StartPlay.Shows(MENU + "Event/Preparation")));
				Assert.Equal("0", StartPlay.Label(MENU + "Token/Number1"));
				cPlay.Click(MENU + "TokenShop/ShopButton");
				Assert.True(StartPlay.Until(() => StartPlay.Shows(ROW + "Token/ShortageLabel")));
				Assert.Equal("100", StartPlay.Label(ROW + "Token/Number1"));
				cPlay.Do("tap");
				// Held: the details open while the touch is down, and the touch ends.
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_BattleMode_TokenShopDetails") && UnityEngine.Input.touchCount == 0));
				Assert.False(StartPlay.Shows(MENU + "TokenExchangeItem/ItemDetail/ScrollView/Buttons"));
			}
		}

		/// <summary>
		/// The group battle's search refuses an id of no room with the menu's own window; the menu makes a room
		/// on the control center (the player its only member, its id shown); after leaving it the search finds
		/// the room by the id typed and joins it. In a new room that another player joins, the player leads the
		/// sortie into a battle of the game server.
		/// </summary>
		[Fact]
		public void GroupRoomIsFoundBySearchAndItsLeaderSortiesWithAnotherPlayer()
		{
			const string GROUP = "UI Root/MenuPanel/GroupPlayMode/UI_GroupPlayMode/";
			const string OK = "UI Root/SharePartsPanel/MessageWindow/UI_YesNoOkWindow/SimpleYesNoOk/Buttons/OK";
			using (StartPlay cPlay = new StartPlay())
			{
				cPlay.ToTheHomeTown();
				cPlay.Tap(GATE);
				cPlay.Click(SELECT + "GroupBattle_Sprite");
				cPlay.Click(GROUP + "RoomSelection/Participation");
				cPlay.Type(GROUP + "RoomParticipation/GroupID_Input/Label", "55555");
				cPlay.Click(GROUP + "RoomParticipation/Decision");
				// No such room: the client's refusal in the search, not the connection error screen.
				Assert.True(StartPlay.Until(() => StartPlay.Shows(OK) && StartPlay.Idle()));
				Assert.True(StartPlay.In("CSect_GruopSearch"));
				cPlay.Click(OK);
				Assert.True(StartPlay.Until(() => !StartPlay.Shows(OK)) && StartPlay.In("CSect_GruopSearch"));
				cPlay.Do("click " + StartPlay.BACK);
				cPlay.Click(GROUP + "RoomSelection/Creating");
				// In a room the client waits on the control center for the sortie.
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_GroupWaitingRoom") && StartPlay.Label(GROUP + "RoomCreating/Player01/Name") == "Player"));
				string sGroupID = StartPlay.Label(GROUP + "RoomCreating/GroupID/ID");
				Assert.True(int.Parse(sGroupID) > 10000);
				Assert.Equal("1", StartPlay.Label(GROUP + "RoomCreating/Capacity/Current"));
				cPlay.Do("click " + StartPlay.BACK);
				cPlay.Click(GROUP + "RoomSelection/Participation");
				cPlay.Type(GROUP + "RoomParticipation/GroupID_Input/Label", sGroupID);
				cPlay.Click(GROUP + "RoomParticipation/Decision");
				// Joined, not made: the player waits for the room's leader.
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_GroupWaitingRoom") && StartPlay.Shows(GROUP + "RoomCreating/SortieArea/WaitingMessage")));
				Assert.Equal(sGroupID, StartPlay.Label(GROUP + "RoomCreating/GroupID/ID"));
				cPlay.Do("click " + StartPlay.BACK);
				cPlay.Click(GROUP + "RoomSelection/Creating");
				Assert.True(StartPlay.Until(() => StartPlay.Shows(GROUP + "RoomCreating/GroupID/ID") && StartPlay.Label(GROUP + "RoomCreating/GroupID/ID") != sGroupID));
				// Another player's client enters the room by its id.
				string sKey;
				int iOther = COrdServer.Instance.Accounts.Login("another player", out sKey);
				ICLPeer cOther = COrdServer.Connect(COrdServer.HOST + ":" + COrdServer.PORT, COrdServer.CONTROL_CENTER, new CNoListener());
				cOther.OpCustom((byte)PacketCode.PC_C2_CL_GROUP_ENTRY, new ReqC2ClGroupEntry { user_id = iOther, session_key = sKey, group_pass = StartPlay.Label(GROUP + "RoomCreating/GroupID/ID"), event_id = 1 }.GetPacket(), true);
				cOther.Service();
				// Two in the room: its leader may sortie.
				Assert.True(StartPlay.Until(() => StartPlay.Shows(GROUP + "RoomCreating/SortieArea/Sortie")));
				Assert.Equal("2", StartPlay.Label(GROUP + "RoomCreating/Capacity/Current"));
				cPlay.Do("click " + GROUP + "RoomCreating/SortieArea/Sortie");
				// The control center matches the room's leader into a field of the game server (005's), where the battle starts.
				Assert.True(StartPlay.Until(() => StartPlay.In("CSect_BattleWorld") && CCLConnect.Listener.MatchingComplete));
				Assert.NotNull(FieldCtrl.Instance.GetField(CCLConnect.Listener.JoinFieldNo));
			}
		}

		/// <summary>A client that reads none of its answers.</summary>
		private sealed class CNoListener : IPhotonPeerListener
		{
			public void DebugReturn(DebugLevel level, string message) { }
			public void OnStatusChanged(StatusCode statusCode) { }
			public void OnEvent(EventData eventData) { }
			public void OnOperationResponse(OperationResponse operationResponse) { }
		}
	}
}
