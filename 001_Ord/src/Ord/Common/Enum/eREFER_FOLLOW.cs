namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the follow counts (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eREFER_FOLLOW
	{
		FOLLOW_COUNT = (int)eREFER_STATUS.COUNT_MAX_FOLLOW,
		FOLLOWER_COUNT = (int)eREFER_STATUS.COUNT_MAX_FOLLOWER,
	}
}
