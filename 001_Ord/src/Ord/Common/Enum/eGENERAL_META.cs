namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the general statistics (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eGENERAL_META
	{
		LOGIN_COUNT = (int)eREFER_STATUS.COUNT_TOTAL_LOG_IN,
		LIMIT_PARTY = (int)eREFER_STATUS.COUNT_MAX_FOLLOW,
		LIMIT_FIND_PARTY = (int)eREFER_STATUS.COUNT_MAX_FOLLOWER,
	}
}
