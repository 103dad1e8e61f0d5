/*
 * Position choices numbered 0 to 2, birth, current or all positions; BIRTHPOS is the default.
 */
namespace Ord.Client
{
	public enum ePARTYSETTINGPOSITION
	{
		BIRTHPOS,
		CURRENTPOS,
		ALLPOS
	}
}
