/*
 * VICTORY is 0 here but 1 in eBattleResult, so casts between the two misalign; MAX is 3.
 */
namespace Ord.Client.Render
{
	public enum eTELOP_VICTORYTYPE
	{
		VICTORY,
		DEFEAT,
		PERFECT,
		MAX
	}
}
