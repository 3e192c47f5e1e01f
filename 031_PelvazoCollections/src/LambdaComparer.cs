using System;
using System.Collections.Generic;

namespace Pelvazo.Collections
{
    /// <summary>
    /// An equality comparer made of the callers' equality (and optionally hash) functions. Without a
    /// hash function every item hashes alike, so hashing collections fall back to the equality
    /// function (the callers' Distinct/Contains/Except uses).
    /// </summary>
    public class LambdaComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _hash;

        public LambdaComparer(Func<T, T, bool> equals, Func<T, int> hash = null)
        {
            _equals = equals;
            _hash = hash;
        }

        public bool Equals(T x, T y) => _equals(x, y);

        public int GetHashCode(T obj) => _hash == null ? 0 : _hash(obj);
    }
}
