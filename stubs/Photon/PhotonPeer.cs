// Stand-in for the Photon client library (ExitGames.Client.Photon): the connection to a Photon server.
using System.Collections.Generic;
using Ord.Client.Network;
using Ord.Server;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// A connect to the servers' stand-in (an address of this machine it serves, with one of its
	/// applications) opens a connection in this process; the next Service tells the listener Connect, and
	/// later ones hand over the answers and events. Any other connect fails: the next Service tells the
	/// listener ExceptionOnConnect and then Disconnect, as the library does when a connect fails.
	/// </summary>
	public class PhotonPeer
	{
		private readonly IPhotonPeerListener m_cListener;

		/// <summary>The connection to the servers' stand-in, while one is open.</summary>
		private ICLPeer m_cServer;

		public ConnectionProtocol UsedProtocol { get; }

		public PeerStateValue PeerState { get; private set; } = PeerStateValue.Disconnected;

		public string ServerAddress { get; private set; }

		public bool IsSimulationEnabled { get; set; }

		public NetworkSimulationSet NetworkSimulationSettings { get; } = new NetworkSimulationSet();

		public bool TrafficStatsEnabled { get; set; }

		public TrafficStats TrafficStatsIncoming { get; } = new TrafficStats();

		public TrafficStats TrafficStatsOutgoing { get; } = new TrafficStats();

		public int RoundTripTime { get; }

		public int RoundTripTimeVariance { get; }

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
		{
			m_cListener = listener;
			UsedProtocol = protocolType;
		}

		/// <summary>
		/// Starts connecting; the outcome is reported from Service.
		/// </summary>
		public bool Connect(string serverAddress, string applicationName)
		{
			ServerAddress = serverAddress;
			m_cServer = COrdServer.Connect(serverAddress, applicationName, m_cListener);
			PeerState = PeerStateValue.Connecting;
			return true;
		}

		public void Disconnect()
		{
			if (PeerState != PeerStateValue.Disconnected)
			{
				if (m_cServer != null)
				{
					m_cServer.Disconnect();
					m_cServer = null;
				}
				PeerState = PeerStateValue.Disconnected;
				m_cListener.OnStatusChanged(StatusCode.Disconnect);
			}
		}

		/// <summary>
		/// Reports a pending connect, then hands over what the server sent.
		/// </summary>
		public void Service()
		{
			if (PeerState == PeerStateValue.Connecting)
			{
				if (m_cServer == null)
				{
					PeerState = PeerStateValue.Disconnected;
					m_cListener.DebugReturn(DebugLevel.ERROR, "Connect failed: no server at " + ServerAddress);
					m_cListener.OnStatusChanged(StatusCode.ExceptionOnConnect);
					m_cListener.OnStatusChanged(StatusCode.Disconnect);
					return;
				}
				PeerState = PeerStateValue.Connected;
				m_cListener.OnStatusChanged(StatusCode.Connect);
			}
			else if (PeerState == PeerStateValue.Connected)
			{
				m_cServer.Service();
			}
		}

		/// <summary>
		/// Sends the operation to the server; nothing can be sent while not connected.
		/// </summary>
		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			return PeerState == PeerStateValue.Connected && m_cServer.OpCustom(customOpCode, customOpParameters, sendReliable);
		}
	}
}
