namespace Ord.Common.Enum
{
	/// <summary>
	/// Refer IDs of the craft materials used (eREFER_CATEGORY.COUNT_SPEND_ITEMS).
	/// </summary>
	public enum eREFER_ITEM
	{
		CRFT_1 = 1,
		CRFT_2,
		CRFT_3,
	}
}
