/*
 * Three chain levels numbered 0 to 2; MAX is 3, their count.
 */
namespace Ord.Client.Render
{
	public enum eTELOP_CHAINLEVEL
	{
		LEVEL1,
		LEVEL2,
		LEVEL3,
		MAX
	}
}
