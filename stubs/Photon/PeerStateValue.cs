// Stand-in for the Photon client library (ExitGames.Client.Photon): the connection state of a PhotonPeer.
namespace ExitGames.Client.Photon
{
	public enum PeerStateValue
	{
		Disconnected,
		Connecting,
		Connected,
	}
}
