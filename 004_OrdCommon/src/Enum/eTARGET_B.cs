namespace Ord.Common.Enum
{
	public enum eTARGET_B
	{
		D = 1,
		ENEMY,
		ALLY = 4,
		PLAYER = 8,
		POINT = 0x10,
		BATTLE_GAUGE = 0x20,
		MANA = 0x40,
		TOWER = 0x80,
		SAME_TARGET_AS_TARGET1 = 0x100
	}
}
