using System.Collections.Generic;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Makes a <see cref="KeyValuePair{TKey,TValue}"/> with its types inferred from the arguments
    /// (net48's System.Collections.Generic has no such factory; the callers import this namespace).
    /// </summary>
    public static class KeyValuePair
    {
        public static KeyValuePair<TKey, TValue> Create<TKey, TValue>(TKey key, TValue value) => new KeyValuePair<TKey, TValue>(key, value);
    }
}
