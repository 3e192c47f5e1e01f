/*
 * Gives reference types IEquatable<T> once a subclass supplies a comparison for a non-null other
 * and an inner hash. Null and objects that are not T compare unequal, and the final hash mixes in
 * the runtime type.
 */
using System;

namespace Pelvazo.Primitives
{
    public abstract class Equatable <T> : IEquatable<T> where T : class
    {
        protected abstract bool EqualsWhenNotNull(T other);
        protected abstract int InnerGetHashCode();
        public bool Equals(T other)
        {
            if (other==null) return false;
            return EqualsWhenNotNull(other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (obj == null) return false;
            var other = obj as T;
            if (other == null) return false;
            return EqualsWhenNotNull(other);
        }

        public override int GetHashCode()
        {
            // XOR with the runtime type's hash lets two subclasses with the same inner hash
            // usually land in different buckets.
            return GetType().GetHashCode() ^ InnerGetHashCode();
        }
    }
}
