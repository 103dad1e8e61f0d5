/*
 * Lists unit properties in sequence: MOUNTED_UNIT is 2, ALL_PROPERTY 3, MAX 4.
 */
namespace Ord.Common.Enum
{
	public enum eUNIT_PROPERTY
	{
		D = 1,
		MOUNTED_UNIT,
		ALL_PROPERTY,
		MAX
	}
}
