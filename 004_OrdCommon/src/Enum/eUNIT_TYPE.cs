/*
 * Lists unit types from NONE as 1, so SUPPORT is 4 and NUM is 6.
 */
namespace Ord.Common.Enum
{
	public enum eUNIT_TYPE
	{
		NONE = 1,
		ATTACKER,
		RANGE,
		SUPPORT,
		ALL_TYPE,
		NUM
	}
}
