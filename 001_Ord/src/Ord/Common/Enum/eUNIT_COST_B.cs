namespace Ord.Common.Enum
{
	/// <summary>
	/// Unit costs as bits, cost n = 1 &lt;&lt; n.
	/// </summary>
	[System.Flags]
	public enum eUNIT_COST_B : uint
	{
		NONE = 0,
		TEN = 1 << 10,
	}
}
