namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the skill statistics (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eSKILL_KEY
	{
		MANA_HEAL = (int)eREFER_STATUS.COUNT_SKILL__MANA,
	}
}
