/*
 * Goal kinds for a party setting; NOGOAL is the zero default, then ANYPARTY, ANYGIMMICK and
 * ANYPOINT.
 */
namespace Ord.Client
{
	public enum ePARTYSETTINGGOAL
	{
		NOGOAL,
		ANYPARTY,
		ANYGIMMICK,
		ANYPOINT
	}
}
