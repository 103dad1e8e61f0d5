/*
 * Target-side bit flags that can be OR-combined, so FRIEND|ENEMY gives 3.
 */
namespace Ord.Client.Battle
{
	public enum eTOWERTARGETBIT
	{
		FRIEND = 1,
		ENEMY = 2,
		NEUTRAL = 4
	}
}
