namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the mana-up log (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eMANAUP_LOGDATA
	{
		MANAUP_WO = (int)eREFER_STATUS.COUNT_UNLOCK__MANA,
	}
}
