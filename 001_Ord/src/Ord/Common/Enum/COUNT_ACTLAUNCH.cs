namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the app-launch counts (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum COUNT_ACTLAUNCH
	{
		LIVING = (int)eREFER_STATUS.COUNT_TOTAL_PLAY_HOUR,
	}
}
