// Stand-in for Unity IAP (UnityEngine.Purchasing): the callback of the store; no store is reached here, so the only
// one made is the failed initialisation.
namespace UnityEngine.Purchasing
{
	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
	}
}
