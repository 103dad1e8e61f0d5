namespace Ord.Common.Enum
{
	/// <summary>
	/// Race of a unit: race n is bit n-1 of MUnitMaster Tribe (see eRACE_B).
	/// </summary>
	public enum eRACE
	{
		NONE,
		NOTHING = NONE,
		FIRST_ONE,
		FLYER = FIRST_ONE,
		NUM = 19,
	}
}
