/*
 * A single-member enum whose only named value, AT, is fixed at 15.
 */
namespace Ord.Client
{
	public enum eTAPSTATE
	{
		AT = 15
	}
}
