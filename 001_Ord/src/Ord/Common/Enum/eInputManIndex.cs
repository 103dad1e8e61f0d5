namespace Ord.Common.Enum
{
	/// <summary>
	/// Input slots of CInputMan.
	/// </summary>
	public enum eInputManIndex
	{
		TOUCH_GENERAL,
	}
}
