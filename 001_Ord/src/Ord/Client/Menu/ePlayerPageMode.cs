/*
 * Player page modes; UNKNOWN is the zero default, and EDIT to WORD_CHANGE take values 1 to 6.
 */
namespace Ord.Client.Menu
{
	public enum ePlayerPageMode
	{
		UNKNOWN,
		EDIT,
		FOLLOWS,
		FOLLOWER,
		SEARCH,
		BLACK,
		WORD_CHANGE
	}
}
