namespace Ord.Common.Enum
{
	/// <summary>
	/// Text IDs of eTEXT.ACHIEVEMENT_WORD.
	/// </summary>
	public enum eACHIEVEMENT_TEXT_RULE
	{
		COLLECTION_UNIT_WORD = 1,
	}
}
