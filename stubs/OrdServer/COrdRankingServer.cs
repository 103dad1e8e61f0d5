// Stand-in for the game's ranking server (Ord.RankingServer): daily and event rankings (PC_RS_*).
using ExitGames.Client.Photon;
using Ord.Common.Packet;

namespace Ord.Server
{
	/// <summary>
	/// The ranking server: rankings are decided by the real server only, so every answer is success with no
	/// entries (no rank) for the asking user.
	/// </summary>
	public class COrdRankingServer : COrdServerApplication
	{
		public COrdRankingServer(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			switch ((PacketCode)cRequest.OperationCode)
			{
				case PacketCode.PC_RS_DAILY_RANK:
					return Answer(new ResRsDailyRank { user_id = new ReqRsDailyRank(cRequest.Parameters).user_id });
				case PacketCode.PC_RS_EVENT_RANK:
					{
						ResRsEventRank cRes = NoEntries<ResRsEventRank>();
						cRes.user_id = new ReqRsEventRank(cRequest.Parameters).user_id;
						return Answer(cRes);
					}
				case PacketCode.PC_RS_EVENT_RANKING_RANGE:
					return Answer(NoEntries<ResRsEventRankingRange>());
				default:
					return Unknown(cRequest);
			}
		}
	}
}
