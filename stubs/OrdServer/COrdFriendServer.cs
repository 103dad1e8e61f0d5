// Stand-in for the game's friend server (Ord.FriendServer): rivals and Facebook support (PC_FS_*).
using ExitGames.Client.Photon;

namespace Ord.Server
{
	/// <summary>
	/// The friend server.
	/// </summary>
	public class COrdFriendServer : COrdServerApplication
	{
		public COrdFriendServer(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			return Unknown(cRequest);
		}
	}
}
