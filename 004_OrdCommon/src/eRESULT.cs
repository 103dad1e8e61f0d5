namespace Ord.Common
{
	/// <summary>
	/// Result codes of the debug tool's requests (an error like eRETURN_CODE.ERROR).
	/// </summary>
	public enum eRESULT : short
	{
		INVALID_PACKET_DATA = 1,
	}
}
