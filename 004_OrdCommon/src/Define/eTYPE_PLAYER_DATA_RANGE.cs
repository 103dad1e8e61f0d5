namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResPlayerDataRange.
	/// </summary>
	public enum eTYPE_PLAYER_DATA_RANGE : byte
	{
		MAX,
		PLAYER_INFO,
	}
}
