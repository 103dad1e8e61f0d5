/*
 * Battle outcome codes, with NONE as the zero default before VICTORY, DEFEAT, PERFECT and DRAW.
 */
namespace Ord.Client.Menu
{
	public enum eBattleResult
	{
		NONE,
		VICTORY,
		DEFEAT,
		PERFECT,
		DRAW
	}
}
