// Stand-in for the Photon client library (ExitGames.Client.Photon): the network simulation settings of a PhotonPeer.
namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Holds the lag, jitter and loss set; nothing is sent, so nothing is delayed.
	/// </summary>
	public class NetworkSimulationSet
	{
		public int IncomingLag { get; set; }

		public int IncomingJitter { get; set; }

		public int IncomingLossPercentage { get; set; }

		public int OutgoingLag { get; set; }

		public int OutgoingJitter { get; set; }

		public int OutgoingLossPercentage { get; set; }
	}
}
