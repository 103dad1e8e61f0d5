/*
 * Lists release condition kinds, numbered from 1, so CONDITION_OR is 4 and MAX is 5.
 */
namespace Ord.Common.Enum
{
	public enum eRELEASE_CONDITION
	{
		D = 1,
		INITIAL,
		CONDITION_AND,
		CONDITION_OR,
		MAX
	}
}
