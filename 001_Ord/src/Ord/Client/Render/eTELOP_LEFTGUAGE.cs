/*
 * Friend and enemy 70 and 90 variants numbered 0 to 3; MAX is 4, their count.
 */
namespace Ord.Client.Render
{
	public enum eTELOP_LEFTGUAGE
	{
		FRIEND_70,
		FRIEND_90,
		ENEMY_70,
		ENEMY_90,
		MAX
	}
}
