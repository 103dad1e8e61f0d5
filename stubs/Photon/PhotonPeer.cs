// Stand-in for the Photon client library (ExitGames.Client.Photon): the connection to a Photon server.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	/// <summary>
	/// The game server is not rebuilt, so no connect succeeds: the next Service after Connect tells
	/// the listener ExceptionOnConnect and then Disconnect, as the library does when a connect fails.
	/// </summary>
	public class PhotonPeer
	{
		private readonly IPhotonPeerListener m_cListener;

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
			PeerState = PeerStateValue.Connecting;
			return true;
		}

		public void Disconnect()
		{
			if (PeerState != PeerStateValue.Disconnected)
			{
				PeerState = PeerStateValue.Disconnected;
				m_cListener.OnStatusChanged(StatusCode.Disconnect);
			}
		}

		/// <summary>
		/// Reports a pending connect as failed.
		/// </summary>
		public void Service()
		{
			if (PeerState == PeerStateValue.Connecting)
			{
				PeerState = PeerStateValue.Disconnected;
				m_cListener.DebugReturn(DebugLevel.ERROR, "Connect failed: no server at " + ServerAddress);
				m_cListener.OnStatusChanged(StatusCode.ExceptionOnConnect);
				m_cListener.OnStatusChanged(StatusCode.Disconnect);
			}
		}

		/// <summary>
		/// Never connected, so nothing can be sent.
		/// </summary>
		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			return false;
		}
	}
}
