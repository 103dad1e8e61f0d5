/*
 * Lists target colors, numbered from 1, so RED is 2 and MAX is 5.
 */
namespace Ord.Common.Enum
{
	public enum eTARGET_COLOR
	{
		D = 1,
		RED,
		BLUE,
		GREEN,
		MAX
	}
}
