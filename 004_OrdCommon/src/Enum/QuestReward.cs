namespace Ord.Common.Enum
{
	/// <summary>
	/// The status of an item box entry given as a quest reward.
	/// </summary>
	public enum QuestReward
	{
		PromotionalItem = 1,
	}
}
