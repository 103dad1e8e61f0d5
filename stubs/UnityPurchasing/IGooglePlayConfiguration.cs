// Stand-in for Unity IAP (UnityEngine.Purchasing): the Google Play configuration.
namespace UnityEngine.Purchasing
{
	public interface IGooglePlayConfiguration
	{
		void SetPublicKey(string key);
	}
}
