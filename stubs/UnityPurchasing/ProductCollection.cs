// Stand-in for Unity IAP (UnityEngine.Purchasing): the store's products.
using System;

namespace UnityEngine.Purchasing
{
	public class ProductCollection
	{
		public Product[] all { get; set; } = new Product[0];

		public Product WithID(string id)
		{
			return Array.Find(all, product => product.definition.id == id);
		}
	}
}
