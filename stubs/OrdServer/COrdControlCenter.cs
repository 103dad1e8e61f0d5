// Stand-in for the game's control center (Ord.ControlCenter): login, matching and group rooms.
using ExitGames.Client.Photon;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Packet;

namespace Ord.Server
{
	/// <summary>
	/// The control center: logs a sign-in in (the sign-in plug-in's own account for the token), hands out
	/// this machine's address for every server, and matches a player into a field of the game server.
	/// </summary>
	public class COrdControlCenter : COrdServerApplication
	{
		public COrdControlCenter(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			switch ((PacketCode)cRequest.OperationCode)
			{
				case PacketCode.PC_C2_CL_LOGIN:
					{
						ReqC2ClLogin cReq = new ReqC2ClLogin();
						cReq.SetValue(cRequest.Parameters);
						return COperationResponseFactory.CreateOperationResponse(Login(cPeer, cReq));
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
			bool bCreate;
			cPeer.UserID = m_cServer.Accounts.Login(GarnorexAuthBinding_Android.GetGarnorexId(), out sSessionKey, out bCreate);

			string sAddress = COrdServer.HOST + ":" + COrdServer.PORT;
			cRes.user_id = cPeer.UserID;
			cRes.session_key = sSessionKey;
			cRes.b_create = bCreate;
			cRes.strPlayerId = cPeer.UserID.ToString();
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
	}
}
