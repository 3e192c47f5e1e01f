using System;
using System.Collections.Generic;

namespace Pelvazo.Collections
{
    /// <summary>
    /// An equality comparer made of two functions: one compares, one hashes.
    /// </summary>
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, T, bool> _equals;
        private readonly Func<T, int> _hashCode;

        public GenericEqualityComparer(Func<T, T, bool> equals, Func<T, int> hashCode)
        {
            _equals = equals;
            _hashCode = hashCode;
        }

        public bool Equals(T x, T y)
        {
            return _equals(x, y);
        }

        public int GetHashCode(T obj)
        {
            return _hashCode(obj);
        }
    }

    public static class GenericEqualityComparer
    {
        /// <summary>
        /// Compares items by one property's value (with that value type's default comparer).
        /// </summary>
        public static GenericEqualityComparer<T> PropertyComparer<T, TProperty>(Func<T, TProperty> property)
        {
            var comparer = EqualityComparer<TProperty>.Default;
            return new GenericEqualityComparer<T>((a, b) => comparer.Equals(property(a), property(b)), item => comparer.GetHashCode(property(item)));
        }
    }
}
