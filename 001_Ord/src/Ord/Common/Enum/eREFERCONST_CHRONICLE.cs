namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the chronicle results (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eREFERCONST_CHRONICLE
	{
		TOWER_CLEAR = 1,
	}
}
