// Stand-in for the Photon client library (ExitGames.Client.Photon): the traffic counters of a PhotonPeer.
namespace ExitGames.Client.Photon
{
	/// <summary>
	/// Nothing is sent or received, so the counters stay at zero.
	/// </summary>
	public class TrafficStats
	{
		public int TotalPacketBytes { get; }

		public int TotalPacketCount { get; }
	}
}
