/*
 * Lists stamp names, numbered from 1, so ARROR_CHAR is 5 and MAX is 6.
 */
namespace Ord.Common.Enum
{
	public enum eSTAMP_NAME
	{
		D = 1,
		EXCLAMATION_MARK,
		QUESTION_MARK,
		GOD_GAMES_MARK,
		ARROR_CHAR,
		MAX
	}
}
