namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the map scores (eREFER_CATEGORY.MAP_SCORE).
	/// </summary>
	public enum eREFER_MAPSCORE
	{
		SCENE_RESULT = 1,
	}
}
