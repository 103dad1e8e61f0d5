namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the map scores (eREFER_CATEGORY.COUNT_ALL_SUM).
	/// </summary>
	public enum eREFER_MAPSCORE
	{
		SCENE_RESULT = (int)eREFER_STATUS.COUNT_TOTAL_WHITE_POINT,
	}
}
