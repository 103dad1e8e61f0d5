/*
 * Generic ordered dictionary contract: pairs keep positions, Insert places a pair at an index, and
 * a TValue-typed int indexer hides the object-typed one.
 */
using System.Collections;
using System.Collections.Generic;

namespace Ord.Common
{
	public interface IOrderedDictionary<TKey, TValue> : IDictionary, ICollection, IEnumerable, System.Collections.Specialized.IOrderedDictionary, IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>
	{
		new void Add(TKey key, TValue value);

		void Insert(int index, TKey key, TValue value);

		new TValue this[int index] { get; set; }
	}
}
