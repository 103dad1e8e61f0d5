namespace Ord.Common.Enum
{
	/// <summary>
	/// Item IDs (eITEM) of the craft materials.
	/// </summary>
	public enum eMATERIAL_LIST
	{
		JEWEL = (int)eITEM.CRAFT_MATERIAL_FIRE,
		CRYSTAL = (int)eITEM.CRAFT_MATERIAL_WATER,
		HARDNESS = (int)eITEM.CRAFT_MATERIAL_WIND,
	}
}
