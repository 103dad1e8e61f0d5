// Stand-in for Unity IAP (UnityEngine.Purchasing): the products and settings the store is started with.
namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Holds nothing: the store never starts, so the products and settings are not used.
	/// </summary>
	public class ConfigurationBuilder
	{
		private class GooglePlayConfiguration : IGooglePlayConfiguration
		{
			public void SetPublicKey(string key)
			{
			}
		}

		private ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>
		/// The Google Play configuration, the only one asked for.
		/// </summary>
		public T Configure<T>()
		{
			return (T)(object)new GooglePlayConfiguration();
		}

		public void AddProduct(string id, ProductType type, IDs storeIDs)
		{
		}
	}
}
