namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the follow counts (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eREFER_FOLLOW
	{
		FOLLOW_COUNT = 1,
		FOLLOWER_COUNT,
	}
}
