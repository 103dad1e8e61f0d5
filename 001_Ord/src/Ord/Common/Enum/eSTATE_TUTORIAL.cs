namespace Ord.Common.Enum
{
	/// <summary>
	/// Tutorial states the client checks m_iTutorialState against.
	/// </summary>
	public enum eSTATE_TUTORIAL
	{
		END = 97,
	}
}
