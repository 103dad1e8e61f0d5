/*
 * Lists shape kinds, numbered from 1, so VECTOR_CIRCLE is 7 and MAX is 8.
 */
namespace Ord.Common.Enum
{
	public enum eSHAPE
	{
		D = 1,
		FRONT_OUGI,
		BACK_OUGI,
		CIRCLE,
		SQUARE,
		ELLIPSE,
		VECTOR_CIRCLE,
		MAX
	}
}
