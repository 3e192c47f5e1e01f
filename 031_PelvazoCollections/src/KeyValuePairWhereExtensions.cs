using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Filters key/value pairs by a predicate on the key and the value (048's warehouse info
    /// collector filters its space-used dictionary this way, then takes Keys()/Values()).
    /// </summary>
    public static class KeyValuePairWhereExtensions
    {
        public static IEnumerable<KeyValuePair<TKey, TValue>> Where<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, TValue>> pairs, Func<TKey, TValue, bool> predicate) =>
            pairs.Where(pair => predicate(pair.Key, pair.Value));
    }
}
