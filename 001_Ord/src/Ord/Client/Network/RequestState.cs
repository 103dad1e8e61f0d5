/*
 * Byte-backed per-request status: NoInput is the zero default, then Waiting, Success and Failed.
 */
namespace Ord.Client.Network
{
	public enum RequestState : byte
	{
		NoInput,
		Waiting,
		Success,
		Failed
	}
}
