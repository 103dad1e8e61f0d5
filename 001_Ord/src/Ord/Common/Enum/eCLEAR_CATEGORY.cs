namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the quest clear counts (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eCLEAR_CATEGORY
	{
		QUEST = (int)eREFER_STATUS.INFO_UNLOCKED_QUEST,
	}
}
