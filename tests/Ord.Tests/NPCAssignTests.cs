using System.Linq;
using Ord.Common;
using Ord.Common.Packet;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The NPC assignor of an offline field, seen through the debug tool as the client's offline mode asks it.
	/// </summary>
	public class NPCAssignTests
	{
		[Fact]
		public void NPCsAreSharedBetweenThePlayersOfAField()
		{
			var server = new OfflineServer();
			OfflineServer.User first = server.Enter(), second = server.Enter();
			ResFieldJoin join1 = first.Join();
			ResFieldJoin join2 = second.Join();
			Assert.Equal(eTEAMID.WEST_TEAM, join1.team_id);
			Assert.Equal(eTEAMID.EAST_TEAM, join2.team_id);

			ResDToolFieldList list = OfflineServer.Call(new ReqDToolFieldList(), server.DebugTool.GetFieldList);
			Assert.Equal(new byte[] { 2 }, list.list_field_user);
			Assert.Equal(new[] { FieldState.WAIT }, list.list_field_state);

			// Every slot is led by one of the two players, half each, each player leading its own slot.
			int[] assign = Detail(server).list_assign;
			Assert.Equal(join1.party_no, assign[join1.party_no]);
			Assert.Equal(join2.party_no, assign[join2.party_no]);
			Assert.Equal(assign.Length / 2, assign.Count(p => p == join1.party_no));
			Assert.Equal(assign.Length / 2, assign.Count(p => p == join2.party_no));

			// When the second leaves, the first leads every slot again.
			second.Leave(closeField: false);
			Assert.All(Detail(server).list_assign, p => Assert.Equal(join1.party_no, p));
		}

		private static ResDToolFieldDetail Detail(OfflineServer server)
		{
			ResDToolFieldDetail detail = OfflineServer.Call(new ReqDToolFieldDetail { field_no = OfflineServer.FieldNo }, server.DebugTool.GetFieldDetail);
			Assert.Equal(0, detail.Result);
			return detail;
		}
	}
}
