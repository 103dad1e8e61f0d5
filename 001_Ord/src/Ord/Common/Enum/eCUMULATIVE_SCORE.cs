namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the current scores (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eCUMULATIVE_SCORE
	{
		TUTORIAL_TANK = (int)eREFER_STATUS.GET_ETANK_AT_FIRST_TIME,
	}
}
