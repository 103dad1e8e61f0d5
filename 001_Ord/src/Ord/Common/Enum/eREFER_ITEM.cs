namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the craft materials used (eREFER_CATEGORY.COUNT_SPEND_ITEMS).
	/// </summary>
	public enum eREFER_ITEM
	{
		CRFT_1 = (int)eITEM.CRAFT_MATERIAL_FIRE,
		CRFT_2 = (int)eITEM.CRAFT_MATERIAL_WATER,
		CRFT_3 = (int)eITEM.CRAFT_MATERIAL_WIND,
	}
}
