// Stand-in for Unity IAP (UnityEngine.Purchasing): the standard store module.
namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		private StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}
}
