using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    public static class ReverseDictionaryExtensions
    {
        /// <summary>
        /// Turns a key -> values map inside out: each value becomes a key listing the keys it stood under
        /// (e.g. role -> member SIDs into SID -> role names), in the order met.
        /// </summary>
        public static Dictionary<TValue, IEnumerable<TKey>> ReverseDictionary<TKey, TValue>(
            this IEnumerable<KeyValuePair<TKey, IEnumerable<TValue>>> source)
        {
            return source
                .SelectMany(pair => pair.Value.Select(value => new { Key = value, Value = pair.Key }))
                .GroupBy(p => p.Key, p => p.Value)
                .ToDictionary(g => g.Key, g => (IEnumerable<TKey>)g.Distinct().ToArray());
        }
    }
}
