/*
 * Gives unit properties bit values: MOUNTED_UNIT 2, ALL_PROPERTY 4, unlike eUNIT_PROPERTY's 3.
 */
namespace Ord.Common.Enum
{
	public enum eUNIT_PROPERTY_B
	{
		D = 1,
		MOUNTED_UNIT,
		ALL_PROPERTY = 4
	}
}
