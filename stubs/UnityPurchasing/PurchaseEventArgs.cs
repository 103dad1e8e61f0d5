// Stand-in for Unity IAP (UnityEngine.Purchasing): a purchase handed to ProcessPurchase.
namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; set; }
	}
}
