/*
 * Lists reward kinds, numbered from 1, so NONE is 6, not 0, and MAX is 7.
 */
namespace Ord.Common.Enum
{
	public enum eREWARD
	{
		D = 1,
		SOUL_ATTACK,
		SOUL_RANGE,
		SOUL_SUPPORT,
		POWER_GOD,
		NONE,
		MAX
	}
}
