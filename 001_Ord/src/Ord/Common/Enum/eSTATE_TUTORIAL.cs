namespace Ord.Common.Enum
{
	/// <summary>
	/// Tutorial states (eFIRST_LANCH_FLAG numbers) the client checks m_iTutorialState against.
	/// </summary>
	public enum eSTATE_TUTORIAL
	{
		END = (int)eFIRST_LANCH_FLAG.DISPLAY_HOMETOWN_8,
	}
}
