/*
 * Low-level link contract: Connect with an address and app ID, an argument-less Service, and
 * OpCustom sending a byte opcode with byte-keyed parameters.
 */
namespace Ord.Client.Network
{
	public interface ICLPeer
	{
		bool Connected { get; }

		bool Disconnected { get; }

		bool Connect(string serverAddress, string appID);

		void Disconnect();

		void Service();

		bool OpCustom(byte customOpCode, System.Collections.Generic.Dictionary<byte, object> customOpParameters, bool sendReliable);

		string DebugInfo();
	}
}
