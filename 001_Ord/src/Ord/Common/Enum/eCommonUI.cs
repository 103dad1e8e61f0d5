namespace Ord.Common.Enum
{
	/// <summary>
	/// Text IDs of eTEXT.COMMON_UI.
	/// </summary>
	public enum eCommonUI
	{
		PresentName = 1,
	}
}
