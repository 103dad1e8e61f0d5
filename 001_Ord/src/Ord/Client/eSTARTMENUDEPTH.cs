/*
 * Depth values in steps of 1000, from ALDANIX at 1000 up to GAME at 7000, with SYSTEM at 10000.
 */
namespace Ord.Client
{
	public enum eSTARTMENUDEPTH
	{
		SYSTEM = 10000,
		GAME = 7000,
		TEST = 6000,
		BRADELIN = 5000,
		JALVIVIA = 4000,
		TELSAVEX = 3000,
		ZENTANO = 2000,
		ALDANIX = 1000
	}
}
