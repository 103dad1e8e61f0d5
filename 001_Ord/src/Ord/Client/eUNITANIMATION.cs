/*
 * ATTACK and MOVE are 0 and 1, UNKNOWN is 2, and MAX is 3, their count.
 */
namespace Ord.Client
{
	public enum eUNITANIMATION
	{
		ATTACK,
		MOVE,
		UNKNOWN,
		MAX
	}
}
