/*
 * Wraps a 64-bit unsigned hash as an immutable value with equality, ordering, XOR and complement
 * operators. ToString and Parse round-trip through the invariant decimal form of the ulong, and
 * TypedHash64 uses that form for JSON.
 */
using System;
using System.Globalization;


namespace Pelvazo.Primitives
{
    public readonly struct Hash64 : IComparable, IEquatable<Hash64>
    {
        private readonly ulong _hash;

        public Hash64(ulong hash)
        {
            _hash = hash;
        }

        /// <summary>
        /// Zero is the identity for the ^ operator, so h ^ Identity == h for any h.
        /// </summary>
        public static readonly Hash64 Identity = new Hash64(0);

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            if (obj is Hash64)
            {
                var converted = (Hash64)obj;
                return converted._hash == _hash;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return _hash.GetHashCode();
        }

        public override string ToString()
        {
            return _hash.ToString(CultureInfo.InvariantCulture);
        }

        public int CompareTo(object obj)
        {
            // A null object sorts before any hash, following the IComparable convention.
            if (obj == null) return 1;

            Hash64 converted;

            if (obj is Hash64)
            {
                converted = (Hash64)obj;
            }
            else
            {
                throw new ArgumentException("Object must be of type Hash64");
            }

            return _hash.CompareTo(converted._hash);
        }

        public static Hash64 Parse(string value)
        {
            return new Hash64(ulong.Parse(value, CultureInfo.InvariantCulture));
        }

        public static bool operator ==(Hash64 left, Hash64 right)
        {
            // This calls object.Equals on boxed copies, which ends in the Equals(object) override
            // comparing _hash.
            return Equals(left, right);
        }

        public static bool operator !=(Hash64 left, Hash64 right)
        {
            return !Equals(left, right);
        }

        public static Hash64 operator ^(Hash64 left, Hash64 right)
        {
            // Bitwise XOR, e.g. 12 ^ 10 = 6; the order of operands doesn't matter, and x ^ x gives
            // Identity.
            return new Hash64(left._hash ^ right._hash);
        }

        public static Hash64 operator ~(Hash64 hash)
        {
            // Flips every bit, e.g. ~Identity is ulong.MaxValue, 18446744073709551615.
            return new Hash64(~hash._hash);
        }

        public bool Equals(Hash64 other)
        {
            return _hash == other._hash;
        }
    }
}
