// Stand-in for the game's player-data server (Ord.PlayerDataServer): every PC_PDATA_* and PC_DS_* request.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Enum;
using Ord.Common.Packet;
using Ord.Common.PlayerData;

namespace Ord.Server
{
	/// <summary>
	/// The player-data server: reads answer from the account's PlayerDataSet, updates store into it through
	/// its own update methods (which hold the rules).
	/// </summary>
	public class COrdPlayerDataServer : COrdServerApplication
	{
		public COrdPlayerDataServer(COrdServer cServer) : base(cServer)
		{
		}

		public override OperationResponse OnOperationRequest(COrdServerPeer cPeer, OperationRequest cRequest)
		{
			ReqPlayerData cReq = new ReqPlayerData(cRequest.OperationCode);
			cReq.SetValue(cRequest.Parameters);
			eRETURN_CODE eResult;
			PlayerDataSet cData = m_cServer.Accounts.Get(cReq.user_id, cReq.session_key, out eResult);
			if (cData == null)
			{
				return Error(cRequest.OperationCode, eResult);
			}
			switch ((PacketCode)cRequest.OperationCode)
			{
				case PacketCode.PC_PDATA_PLAYER:
					return Answer(cRequest, cData.m_player);
				case PacketCode.PC_PDATA_SCORE:
					return Answer(cRequest, cData.m_score.GetData());
				case PacketCode.PC_PDATA_ACHIEVEMENT:
					return Answer(cRequest, cData.m_achievement.GetData());
				case PacketCode.PC_PDATA_TUTORIAL_PROGRESS_UPDATE:
					cData.UpdateTutorialProgress((eFIRST_LANCH_FLAG)(new PlayerDataPlayer(cReq.player_data).st_tutorial_complete ?? 0));
					return Answer(cRequest, null);
				default:
					return Unknown(cRequest);
			}
		}
	}
}
