namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResFsClRivalCount.
	/// </summary>
	public enum eTYPE_RESPONSE_RIVAL_COUNT : byte
	{
		RESULT,
		CNT_FOLLOW,
		CNT_FOLLOWER,
		CNT_BLACKLIST,
	}
}
