/*
 * Bit flags with one bit per tower, 0 to 9; ALL (0x3FF) sets all ten bits.
 */
namespace Ord.Client.Battle
{
	public enum eTOWERSELECT
	{
		TOWER0 = 1,
		TOWER1 = 2,
		TOWER2 = 4,
		TOWER3 = 8,
		TOWER4 = 0x10,
		TOWER5 = 0x20,
		TOWER6 = 0x40,
		TOWER7 = 0x80,
		TOWER8 = 0x100,
		TOWER9 = 0x200,
		ALL = 0x3FF
	}
}
