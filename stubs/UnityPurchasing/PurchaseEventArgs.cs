// Stand-in for Unity IAP (UnityEngine.Purchasing): a purchase handed to the client's ProcessPurchase (the stand-in
// store makes none).
namespace UnityEngine.Purchasing
{
	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; set; }
	}
}
