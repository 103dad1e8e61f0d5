namespace Ord.Common.Enum
{
	/// <summary>
	/// Why an entry was put in the item box.
	/// </summary>
	public enum eITEMBOX_SUBJECT
	{
		ACHIEVEMENT = 1,
		TUTORIAL = 2,
	}
}
