/*
 * Declares an empty class with no members.
 */
namespace Ord.Common.Rule
{
	public class RuleBase
	{
		
		
	}
}
