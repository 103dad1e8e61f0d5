/*
 * Wraps a Photon client peer behind the ICLPeer interface so the rest of the client can connect,
 * pump the network, send operations and read state without using Photon directly. The constructor
 * creates a TCP peer bound to the given listener and, when debug parameters exist, copies
 * network-simulation settings and turns on traffic statistics. Every later call passes straight
 * through to that one peer. The caller must keep calling Service so queued operations go out and
 * incoming responses and events reach the listener.
 */
using System.Collections.Generic;

using ExitGames.Client.Photon;

namespace Ord.Client.Network
{
	public class CCLPeer_Photon : ICLPeer
	{
		/// <summary>
		/// The single underlying Photon peer, created in the constructor and never replaced, so
		/// every member relies on it being set.
		/// </summary>
		private PhotonPeer m_cPhotonPeer = null;

		public CCLPeer_Photon( IPhotonPeerListener listener )
		{
			
			m_cPhotonPeer = new PhotonPeer( listener, ConnectionProtocol.Tcp);
         
			//--- Simulator Initialize
			if( CDebugParam.Instance != null && CDebugParam.Instance.Photon != null )
			{
				// Simulation values are copied only when a NetSim block exists, and each null
				// check along the chain means missing debug objects leave Photon's own defaults.
				// Lag, jitter and loss are set per direction, so IncomingLag 100 with OutgoingLag
				// 0 delays only received data.
				if( CDebugParam.Instance.Photon.NetSim != null )
				{
					m_cPhotonPeer.IsSimulationEnabled				= CDebugParam.Instance.Photon.NetSim.IsSimulationEnabled;
					m_cPhotonPeer.NetworkSimulationSettings.IncomingJitter		= CDebugParam.Instance.Photon.NetSim.IncomingJitter;
					m_cPhotonPeer.NetworkSimulationSettings.IncomingLag			= CDebugParam.Instance.Photon.NetSim.IncomingLag;
					m_cPhotonPeer.NetworkSimulationSettings.IncomingLossPercentage	= CDebugParam.Instance.Photon.NetSim.IncomingLossPercentage;
					m_cPhotonPeer.NetworkSimulationSettings.OutgoingJitter		= CDebugParam.Instance.Photon.NetSim.OutgoingJitter;
					m_cPhotonPeer.NetworkSimulationSettings.OutgoingLag			= CDebugParam.Instance.Photon.NetSim.OutgoingLag;
					m_cPhotonPeer.NetworkSimulationSettings.OutgoingLossPercentage	= CDebugParam.Instance.Photon.NetSim.OutgoingLossPercentage;
				}
				if( CDebugParam.Instance.Photon.DispNetStats == true )
				{
					// DebugInfo reads the incoming and outgoing traffic counters, which is why
					// statistics are switched on here.
					m_cPhotonPeer.TrafficStatsEnabled = true;
				}
			}
		}

		public bool Connect( string serverAddress, string appID )
		{
			if( m_cPhotonPeer.UsedProtocol == ConnectionProtocol.WebSocketSecure )
			{
				serverAddress = "wss://" + serverAddress;
			}
			else if( m_cPhotonPeer.UsedProtocol == ConnectionProtocol.WebSocket )
			{
				serverAddress = "ws://" + serverAddress;
			}
			return m_cPhotonPeer.Connect( serverAddress, appID );
		}

		public void Disconnect()
		{
			m_cPhotonPeer.Disconnect( );
		}

		public void Service()
		{
			m_cPhotonPeer.Service( );
		}

		public bool OpCustom( byte customOpCode, Dictionary<byte,object> customOpParameters, bool sendReliable )
		{
			return m_cPhotonPeer.OpCustom( customOpCode, customOpParameters, sendReliable );
		}

		public bool Connected
		{
			// Connected and Disconnected each test a single peer state, so while connecting or
			// disconnecting both report false.
			get { return ( m_cPhotonPeer.PeerState == PeerStateValue.Connected ); }
		}

		public bool Disconnected
		{
			get { return ( m_cPhotonPeer.PeerState == PeerStateValue.Disconnected ); }
		}

		public string DebugInfo()
		{
			// Builds multi-line text with the state, the address, byte and packet totals for each
			// direction, and the round-trip time and its variance labelled in milliseconds.
			string info = "PeerState: " + m_cPhotonPeer.PeerState
				+ "\nServerAddress: " + m_cPhotonPeer.ServerAddress
				+ "\nIN:TotalPacketBytes: " + m_cPhotonPeer.TrafficStatsIncoming.TotalPacketBytes
				+ "\nIN:TotalPacketCount: " + m_cPhotonPeer.TrafficStatsIncoming.TotalPacketCount
				+ "\nOUT:TotalPacketBytes: " + m_cPhotonPeer.TrafficStatsOutgoing.TotalPacketBytes
				+ "\nOUT:TotalPacketCount: " + m_cPhotonPeer.TrafficStatsOutgoing.TotalPacketCount
				+ "\nRoundTripTime: " + m_cPhotonPeer.RoundTripTime + "ms"
				+ "\nRoundTripTimeVariance: " + m_cPhotonPeer.RoundTripTimeVariance + "ms\n";
			return info;
		}
	}

}
