// Stand-in for the game's servers: one client's connection to a server application (control center,
// player-data, friend or ranking server).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Garnorex.Photon.Packet;
using Ord.Client.Network;
using Ord.Common;
using Ord.Common.Packet;
using UnityEngine;

namespace Ord.Server
{
	/// <summary>
	/// The server side of one connection: requests wait for the next Service, which answers each through the
	/// application and then hands on the events the answers raised, as the client's offline peer does.
	/// </summary>
	public class COrdServerPeer : ICLPeer
	{
		private readonly IPhotonPeerListener m_cListener;
		private readonly COrdServerApplication m_cApplication;
		private readonly List<OperationRequest> m_lRequest = new List<OperationRequest>();
		private readonly List<EventData> m_lEvent = new List<EventData>();

		public COrdServerPeer(IPhotonPeerListener cListener, COrdServerApplication cApplication)
		{
			m_cListener = cListener;
			m_cApplication = cApplication;
		}

		/// <summary>The user this connection logged in as (0 before).</summary>
		public int UserID { get; set; }

		public bool Connected { get; private set; }

		public bool Disconnected
		{
			get { return !Connected; }
		}

		public bool Connect(string serverAddress, string appID)
		{
			Connected = true;
			return true;
		}

		public void Disconnect()
		{
			Connected = false;
		}

		public void Service()
		{
			List<OperationRequest> lRequest = new List<OperationRequest>(m_lRequest);
			m_lRequest.Clear();
			foreach (OperationRequest cRequest in lRequest)
			{
				OperationResponse cResponse;
				try
				{
					cResponse = m_cApplication.OnOperationRequest(this, cRequest);
				}
				catch (System.Exception e)
				{
					Debug.LogError("Server error - Request Code=" + (PacketCode)cRequest.OperationCode);
					Debug.LogException(e);
					cResponse = COrdServerApplication.Error(cRequest.OperationCode, eRETURN_CODE.ERROR);
				}
				m_cListener.OnOperationResponse(cResponse);
			}

			List<EventData> lEvent = new List<EventData>(m_lEvent);
			m_lEvent.Clear();
			foreach (EventData cEvent in lEvent)
			{
				m_cListener.OnEvent(cEvent);
			}
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			if (!Connected || customOpParameters == null)
			{
				return false;
			}
			m_lRequest.Add(new OperationRequest() { OperationCode = customOpCode, Parameters = customOpParameters });
			return true;
		}

		/// <summary>Sends the event to the client after the answers of this Service.</summary>
		public void SendEvent(PacketBase cPacket)
		{
			m_lEvent.Add(new EventData() { Code = cPacket.Code, Parameters = cPacket.GetPacket() });
		}

		public string DebugInfo()
		{
			return string.Empty;
		}
	}
}
