/*
 * Unit status codes STANDBY to SUSPEND numbered 0 to 4; MAX is 5, their count.
 */
namespace Ord.Client
{
	public enum eUNITSTAT
	{
		STANDBY,
		FIGHTING,
		PARTING,
		DEAD,
		SUSPEND,
		MAX
	}
}
