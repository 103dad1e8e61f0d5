namespace Ord.Common.Enum
{
	public enum eUNIT_TYPE
	{
		D = 1,
		ATTACKER,
		RANGE,
		SUPPORT,
		ALL_TYPE,
		MAX
	}
}
