/*
 * Bit flags with one bit per party, from PARTY0 at bit 0 to PARTY29 at bit 29; NONE is 0, and ALL
 * (0x3FFFFFFF) sets all thirty bits, so PARTY0|PARTY2 gives 5.
 */
namespace Ord.Client
{
	public enum ePARTYSELECT
	{
		NONE = 0,
		PARTY0 = 1,
		PARTY1 = 2,
		PARTY2 = 4,
		PARTY3 = 8,
		PARTY4 = 0x10,
		PARTY5 = 0x20,
		PARTY6 = 0x40,
		PARTY7 = 0x80,
		PARTY8 = 0x100,
		PARTY9 = 0x200,
		PARTY10 = 0x400,
		PARTY11 = 0x800,
		PARTY12 = 0x1000,
		PARTY13 = 0x2000,
		PARTY14 = 0x4000,
		PARTY15 = 0x8000,
		PARTY16 = 0x10000,
		PARTY17 = 0x20000,
		PARTY18 = 0x40000,
		PARTY19 = 0x80000,
		PARTY20 = 0x100000,
		PARTY21 = 0x200000,
		PARTY22 = 0x400000,
		PARTY23 = 0x800000,
		PARTY24 = 0x1000000,
		PARTY25 = 0x2000000,
		PARTY26 = 0x4000000,
		PARTY27 = 0x8000000,
		PARTY28 = 0x10000000,
		PARTY29 = 0x20000000,
		ALL = 0x3FFFFFFF
	}
}
