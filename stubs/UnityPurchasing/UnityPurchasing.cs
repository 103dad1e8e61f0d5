// Stand-in for Unity IAP (UnityEngine.Purchasing): the entry point that starts the store.
namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Billing stand-in: no store is reachable, so initialisation always fails and nothing is ever
	/// paid.
	/// </summary>
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
		}
	}
}
