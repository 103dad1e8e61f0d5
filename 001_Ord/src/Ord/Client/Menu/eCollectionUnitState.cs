/*
 * Collection-screen state codes spaced by hundreds, with ERROR at -1 outside that range.
 */
namespace Ord.Client.Menu
{
	public enum eCollectionUnitState
	{
		ERROR = -1,
		WORLDMAP = 100,
		LISTLOCATION = 200,
		DETAIL = 300,
		EPISODE = 400,
		LISTALLNUMBER = 500
	}
}
