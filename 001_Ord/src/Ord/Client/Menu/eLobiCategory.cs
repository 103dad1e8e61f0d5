/*
 * Category codes numbered from 0 to 6, with NONE last at value 7.
 */
namespace Ord.Client.Menu
{
	public enum eLobiCategory
	{
		GODGAME,
		STORYMODE,
		GACHA,
		CRAFT,
		TANK,
		EVENT,
		GROUP,
		NONE
	}
}
