namespace Ord.Common.Enum
{
	/// <summary>
	/// Text IDs of eTEXT.COMMON_WINDOW.
	/// </summary>
	public enum eCommonUI
	{
		PresentName = 1,
	}
}
