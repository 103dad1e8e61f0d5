namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the general statistics (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eGENERAL_META
	{
		LOGIN_COUNT = 1,
		LIMIT_PARTY,
		LIMIT_FIND_PARTY,
	}
}
