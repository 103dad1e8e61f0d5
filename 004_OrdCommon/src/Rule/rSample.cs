/*
 * Builds a separate RuleManager instead of using Instance, then discards it.
 */
namespace Ord.Common.Rule
{
	class rSample
	{
		public void test() {
			RuleManager r = new RuleManager();
		}
	}
}
