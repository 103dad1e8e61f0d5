namespace Ord.Common.Enum
{
	/// <summary>
	/// Text IDs of eTEXT.AC_CAT.
	/// </summary>
	public enum eACHIEVEMENT_TEXT_RULE
	{
		COLLECTION_UNIT_WORD = 1,
	}
}
