// Stand-in for the game's ranking server (Ord.RankingServer): daily and event rankings (PC_RS_*).
using ExitGames.Client.Photon;
using Ord.Common.Packet;

namespace Ord.Server
{
	/// <summary>
	/// The ranking server: rankings are decided by the real server only, so every answer is success with no
	/// entries for the asking user: unranked (rank and score 0) in each event ranking asked for.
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
						ReqRsEventRank cReq = new ReqRsEventRank(cRequest.Parameters);
						ResRsEventRank cRes = NoEntries<ResRsEventRank>();
						cRes.user_id = cReq.user_id;
						cRes.list_event_id = cReq.list_event_id ?? new int[0];
						cRes.list_rank = new int[cRes.list_event_id.Length];
						cRes.list_score = new int[cRes.list_event_id.Length];
						cRes.list_pt = new int[cRes.list_event_id.Length][];
						for (int i = 0; i < cRes.list_pt.Length; i++)
						{
							cRes.list_pt[i] = new int[0];
						}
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
