namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the quest totals (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eQUEST_SCORE
	{
		ALL = 1,
	}
}
