namespace Ord.Common.Define
{
	/// <summary>
	/// Wire keys of ResReward.
	/// </summary>
	public enum eTYPE_REWARD : byte
	{
		REWARD_ID,
	}
}
