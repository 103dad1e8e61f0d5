/*
 * Attack categories numbered 0 to 5; MAX is 6, the count of entries before it.
 */
namespace Ord.Client.Render
{
	public enum eATTACK_CATEGORY
	{
		D,
		DAMAGE,
		MY_DAMAGE,
		HEAL,
		SKILLDAMAGE,
		INVALID,
		MAX
	}
}
