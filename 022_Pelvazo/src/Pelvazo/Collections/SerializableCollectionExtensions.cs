/*
 * Extension helpers: one copies pairs into a new BiSerializableDictionary, and the other reads a
 * SerializableDictionary entry in a single call.
 */
using System.Collections.Generic;

namespace Pelvazo.Collections {
	public static class SerializableCollectionExtensions {
		public static BiSerializableDictionary<TKey, TValue> ToBiSerializableDictionary<TKey, TValue> (this IEnumerable<KeyValuePair<TKey, TValue>> keyValuePairs) {
			return new BiSerializableDictionary<TKey, TValue> (keyValuePairs);
		}

		public static TValue Get<TKey, TValue> (this SerializableDictionary<TKey, TValue> dictionary, TKey key) {
			TValue value;
			// The bool result is ignored, so a missing key yields whatever TryGetValue leaves in
			// the out parameter.
			dictionary.TryGetValue (key, out value);
			return value;
		}
	}
}
