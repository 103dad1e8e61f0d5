/*
 * Unit selection bit flags, one bit per unit 0 to 3; NONE is 0, so UNIT0|UNIT3 gives 9.
 */
namespace Ord.Client
{
	public enum eUNITSELECT
	{
		NONE = 0,
		UNIT0 = 1,
		UNIT1 = 2,
		UNIT2 = 4,
		UNIT3 = 8
	}
}
