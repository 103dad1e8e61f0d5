namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the quest clear counts (eREFER_CATEGORY.QUEST).
	/// </summary>
	public enum eCLEAR_CATEGORY
	{
		QUEST = 1,
	}
}
