using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Filters key/value pairs by a predicate on the key and the value (048's warehouse info
    /// collector filters its space-used dictionary this way, then takes Keys()/Values()); turns
    /// pairs of a key and its values into a lookup (048's DataSourceConstraintGenerator).
    /// </summary>
    public static class KeyValuePairWhereExtensions
    {
        public static IEnumerable<KeyValuePair<TKey, TValue>> Where<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> pairs, Func<TKey, TValue, bool> predicate) =>
            pairs.Where(pair => predicate(pair.Key, pair.Value));

        /// <summary>
        /// Maps each pair by its key and value (028's slicer and filter summaries map a dictionary
        /// keyed by connection this way).
        /// </summary>
        public static IEnumerable<TResult> Select<TKey, TValue, TResult>(
            this IEnumerable<KeyValuePair<TKey, TValue>> pairs, Func<TKey, TValue, TResult> selector) =>
            pairs.Select(pair => selector(pair.Key, pair.Value));

        /// <summary>Each key with each of its values; a key with no values has none in the lookup.</summary>
        public static ILookup<TKey, TValue> ToLookup<TKey, TValue>(this IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> pairs) =>
            pairs.SelectMany(pair => pair.Value.Select(value => new KeyValuePair<TKey, TValue>(pair.Key, value)))
                .ToLookup(pair => pair.Key, pair => pair.Value);
    }
}
