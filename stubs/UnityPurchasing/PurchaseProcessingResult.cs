// Stand-in for Unity IAP (UnityEngine.Purchasing): what ProcessPurchase answers.
namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult
	{
		Pending,
	}
}
