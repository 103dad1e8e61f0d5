// Stand-in for Unity IAP (UnityEngine.Purchasing): the ids and type of a product.
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		public string id { get; set; }

		public string storeSpecificId { get; set; }

		public ProductType type { get; set; }
	}
}
