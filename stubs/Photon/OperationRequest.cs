// Stand-in for the Photon client library (ExitGames.Client.Photon): an operation sent to the server.
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
	public class OperationRequest
	{
		public byte OperationCode;

		public Dictionary<byte, object> Parameters;
	}
}
