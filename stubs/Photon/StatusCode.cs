// Stand-in for the Photon client library (ExitGames.Client.Photon): connection status reported to the listener.
namespace ExitGames.Client.Photon
{
	public enum StatusCode
	{
		Connect,
		Disconnect,
		ExceptionOnConnect,
		DisconnectByServer,
		DisconnectByServerLogic,
		DisconnectByServerUserLimit,
		TimeoutDisconnect,
	}
}
