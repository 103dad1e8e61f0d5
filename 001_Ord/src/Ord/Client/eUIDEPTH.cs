/*
 * UI depth layers, from BACK at -1000 through MAIN at 0 and TEXT2D at 65 to FRONT at 1000.
 */
namespace Ord.Client
{
	public enum eUIDEPTH
	{
		BACK = -1000,
		MAIN = 0,
		TEXT2D = 65,
		FRONT = 1000
	}
}
