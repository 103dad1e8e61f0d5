namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the app-launch counts (eREFER_CATEGORY.ACT_LANCH).
	/// </summary>
	public enum COUNT_ACTLAUNCH
	{
		LIVING = 1,
	}
}
