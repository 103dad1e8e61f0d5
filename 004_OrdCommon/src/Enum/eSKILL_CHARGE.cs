/*
 * Lists skill charge kinds, numbered from 1, so ONE_SHOT is 7 and MAX is 8.
 */
namespace Ord.Common.Enum
{
	public enum eSKILL_CHARGE
	{
		D = 1,
		TIME,
		DEFEAT,
		USE_PARTY_SKILL,
		NORMAL_ATTACK,
		CAPTURE_TOWER,
		ONE_SHOT,
		MAX
	}
}
