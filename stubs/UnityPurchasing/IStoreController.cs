// Stand-in for Unity IAP (UnityEngine.Purchasing): the store once it is initialised.
namespace UnityEngine.Purchasing
{
	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(Product product);

		void ConfirmPendingPurchase(Product product);
	}
}
