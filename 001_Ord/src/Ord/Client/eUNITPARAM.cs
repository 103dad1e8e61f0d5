/*
 * Eight unit parameters numbered 0 to 7, then NOTHING at 8 and MAX at 9.
 */
namespace Ord.Client
{
	public enum eUNITPARAM
	{
		HP,
		ATTACK_POWER,
		SKILL_CHARGE_SPEED,
		DEFENCE_POWER,
		MOVE_SPEED,
		VIEW_RANGE,
		CAPTURE_ABILITY,
		SKILL_RESIST,
		NOTHING,
		MAX
	}
}
