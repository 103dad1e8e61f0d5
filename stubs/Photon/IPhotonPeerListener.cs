// Stand-in for the Photon client library (ExitGames.Client.Photon): the callbacks of a PhotonPeer.
namespace ExitGames.Client.Photon
{
	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);

		void OnStatusChanged(StatusCode statusCode);

		void OnEvent(EventData eventData);

		void OnOperationResponse(OperationResponse operationResponse);
	}
}
