namespace Ord.Common.Enum
{
	/// <summary>
	/// Which extra potentials a lot draws from (flags): the free ones, the paid (rare) one, or both.
	/// </summary>
	public enum eEX_POTENTIAL_NUM
	{
		ONLY_FREE = 1,
		ONLY_KAKIN = 2,
		BOTH = 3,
	}
}
