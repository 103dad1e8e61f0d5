// Stand-in for Unity IAP (UnityEngine.Purchasing): the localized price and text of a product.
namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public string localizedPriceString { get; set; }

		public string localizedTitle { get; set; }

		public string localizedDescription { get; set; }

		public string isoCurrencyCode { get; set; }

		public decimal localizedPrice { get; set; }
	}
}
