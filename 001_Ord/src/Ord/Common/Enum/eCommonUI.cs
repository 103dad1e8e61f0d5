namespace Ord.Common.Enum
{
	/// <summary>
	/// Text IDs of eTEXT.COMMON_WINDOW.
	/// </summary>
	public enum eCommonUI
	{
		PresentName = (int)eCOMMON_WINDOW.BUTTON_REWARD,
	}
}
