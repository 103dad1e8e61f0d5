namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the quest totals (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eQUEST_SCORE
	{
		ALL = (int)eREFER_STATUS.COUNT_TOTAL_QUEST_POINT,
	}
}
