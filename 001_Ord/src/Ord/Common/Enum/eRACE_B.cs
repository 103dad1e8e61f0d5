namespace Ord.Common.Enum
{
	/// <summary>
	/// Races as bits, race n = 1 &lt;&lt; (n - 1) as in MUnitMaster Tribe; ALL (bit 0x8000) matches any
	/// race, and TARGET, the same bit, applies to the target whatever its race.
	/// </summary>
	[System.Flags]
	public enum eRACE_B
	{
		NONE = 0,
		RACE_7 = 1 << 6,
		ALL = 0x8000,
		TARGET = ALL,
	}
}
