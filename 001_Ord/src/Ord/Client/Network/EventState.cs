/*
 * Byte-backed flag for whether a network event has been raised, read and written through
 * ICLListener's event methods.
 */
namespace Ord.Client.Network
{
	public enum EventState : byte
	{
		NoInput,
		Raised
	}
}
