using Ord.Client;
using Ord.Client.Menu;
using Ord.Common.Enum;
using Xunit;

namespace Ord.Tests
{
	/// <summary>
	/// The online connect path: no game server runs here, so the Photon client reports the connect failed.
	/// </summary>
	public class ClientConnectTests
	{
		/// <summary>
		/// A world battle goes online; the failed connect is shown on the error section with a restart.
		/// (The error panel itself is art of the scene: drawing it is not part of this.)
		/// </summary>
		[Fact]
		public void WorldBattleWithNoServerGoesToTheErrorSection()
		{
			ClientScene.Reset();
			CCLConnect connect = ClientScene.Connection();
			CMenuMan menu = ClientScene.Menu(eBATTLEMODE.WORLD);

			connect.ConnectEntryBattle();
			Assert.True(ClientScene.RunUntil(() => menu.NowSect == "CSect_ErrorDisplay"));
			Assert.True(CCLConnect.Listener.IsOnLine);
			Assert.False(CCLConnect.Listener.Connected);
			Assert.Equal(eERROR_ISSUE_B.CONECTION_ERROR, connect.ErrorIssue);
			Assert.Equal(eERROR_PROCESS_B.RESTART, connect.ErrorProcess & eERROR_PROCESS_B.RESTART);
			Assert.True(menu.CurrentSect.IsErrorDisplay());
		}
	}
}
