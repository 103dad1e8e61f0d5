// Stand-in for the game's ranking server (Ord.RankingServer): daily and event rankings (PC_RS_*).
using ExitGames.Client.Photon;

namespace Ord.Server
{
	/// <summary>
	/// The ranking server.
	/// </summary>
	public class COrdRankingServer : COrdServerApplication
	{
		public COrdRankingServer(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			return Unknown(cRequest);
		}
	}
}
