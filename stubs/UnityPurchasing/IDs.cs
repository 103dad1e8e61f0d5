// Stand-in for Unity IAP (UnityEngine.Purchasing): a product's id in each store.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Store name to the product's id in that store, filled by a collection initializer.
	/// </summary>
	public class IDs : IEnumerable
	{
		private readonly Dictionary<string, string> m_dtIDs = new Dictionary<string, string>();

		public void Add(string id, string[] stores)
		{
			foreach (string sStore in stores)
			{
				m_dtIDs[sStore] = id;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return m_dtIDs.GetEnumerator();
		}
	}
}
