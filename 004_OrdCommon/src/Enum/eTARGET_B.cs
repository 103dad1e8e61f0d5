/*
 * Holds target bits that combine with OR, so SELF|ALLY is 5.
 */
namespace Ord.Common.Enum
{
	public enum eTARGET_B
	{
		NONE = 0,
		SELF = 1,
		/// <summary>
		/// Takes 2 implicitly, so each nonzero member stays a single distinct bit.
		/// </summary>
		ENEMY,
		ALLY = 4,
		PLAYER = 8,
		POINT = 0x10,
		BATTLE_GAUGE = 0x20,
		MANA = 0x40,
		TOWER = 0x80,
		SAME_TARGET_AS_TARGET1 = 0x100,
		RING_ALL = 0x200,
		BODY = 0x400,
		UNFILTERED = 0x800,
		OTHER = 0x1000
	}
}
