namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the current scores (eREFER_CATEGORY.CURRENT).
	/// </summary>
	public enum eCUMULATIVE_SCORE
	{
		TUTORIAL_TANK = 1,
	}
}
