/*
 * Mission states OCCURRENCE, SUCCESS and FAILURE numbered 0 to 2; MAX is 3, their count.
 */
namespace Ord.Client.Render
{
	public enum eTELOP_MISSION
	{
		OCCURRENCE,
		SUCCESS,
		FAILURE,
		MAX
	}
}
