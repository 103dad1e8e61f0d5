namespace Ord.Common.Enum
{
	/// <summary>
	/// Item IDs (eITEM) of the craft materials.
	/// </summary>
	public enum eMATERIAL_LIST
	{
		JEWEL = 1,
		CRYSTAL,
		HARDNESS,
	}
}
