/*
 * Lists world areas, numbered from 1, so ZENTOS is 2 and MAX is 3.
 */
namespace Ord.Common.Enum
{
	public enum eWORLD_AREA
	{
		D = 1,
		ZENTOS,
		MAX
	}
}
