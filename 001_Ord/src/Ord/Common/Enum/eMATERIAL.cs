namespace Ord.Common.Enum
{
	/// <summary>
	/// Material IDs of the quest rewards.
	/// </summary>
	public enum eMATERIAL
	{
		FRIENDSHIP_MAX = 1,
		GOD_LOTTERY_MAX,
		DISMANTLING_POT_MAX,
	}
}
