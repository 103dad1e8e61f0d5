namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the craft statistics (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eREFER_CRAFT
	{
		EXEC_COUNT = 1,
		USE_ITEM_COUNT,
		USE_EX_ITEM_COUNT,
		CRAFTED_COMPLETE_2,
		CRAFT_DISCORED_COUNT,
	}
}
