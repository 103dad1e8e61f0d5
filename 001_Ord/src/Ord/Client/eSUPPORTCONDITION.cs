/*
 * Support conditions numbered 0 to 9, from FIRSTLAUNCH to NOTHING; MAX is 10, their count.
 */
namespace Ord.Client
{
	public enum eSUPPORTCONDITION
	{
		FIRSTLAUNCH,
		EVENTBATTLE_IN,
		BONUSTIME_IN,
		ENERGYTANK_FULL,
		UNITTREE_NEW,
		REWARD_NEW,
		GROWTH_UNIT,
		ARCBERRY_ENOUGH,
		ARCBERRY_CHALLENGE,
		NOTHING,
		MAX
	}
}
