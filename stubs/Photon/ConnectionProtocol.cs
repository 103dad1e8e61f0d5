// Stand-in for the Photon client library (ExitGames.Client.Photon): the transport of a PhotonPeer.
namespace ExitGames.Client.Photon
{
	public enum ConnectionProtocol
	{
		Tcp,
		WebSocket,
		WebSocketSecure,
	}
}
