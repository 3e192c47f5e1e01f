using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Compares two sequences item by item, in order or as bags of items.
    /// </summary>
    public static class CollectionEqualityHelper
    {
        /// <summary>
        /// With inOrder the items must match position by position; without it each item must occur
        /// equally often in both. Two nulls are equal, a null and a sequence are not.
        /// </summary>
        [Pure]
        public static bool AreEqual<T>([InstantHandle] this IEnumerable<T>? first, [InstantHandle] IEnumerable<T>? second, bool inOrder = true)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;
            if (inOrder)
                return first.SequenceEqual(second);

            var counts = new Dictionary<Box<T>, int>();
            foreach (var item in first)
                counts[new Box<T>(item)] = counts.TryGetValue(new Box<T>(item), out var n) ? n + 1 : 1;
            foreach (var item in second)
            {
                var key = new Box<T>(item);
                if (!counts.TryGetValue(key, out var n) || n == 0)
                    return false;
                counts[key] = n - 1;
            }

            return counts.Values.All(n => n == 0);
        }

        /// <summary>Position by position, with equals deciding whether two items match.</summary>
        [Pure]
        public static bool AreEqual<T>([InstantHandle] this IEnumerable<T>? first, [InstantHandle] IEnumerable<T>? second, [InstantHandle] Func<T, T, bool> equals)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first == null || second == null)
                return false;

            using var left = first.GetEnumerator();
            using var right = second.GetEnumerator();
            while (true)
            {
                var hasLeft = left.MoveNext();
                if (hasLeft != right.MoveNext())
                    return false;
                if (!hasLeft)
                    return true;
                if (!equals(left.Current, right.Current))
                    return false;
            }
        }

        /// <summary>True when every item of first occurs in second.</summary>
        [Pure]
        public static bool IsSubsetOf<T>([InstantHandle] this IEnumerable<T> first, [InstantHandle] IEnumerable<T> second)
        {
            var items = new HashSet<Box<T>>(second.Select(item => new Box<T>(item)));
            return first.All(item => items.Contains(new Box<T>(item)));
        }

        // Lets null items be counted as dictionary keys.
        private readonly struct Box<T> : IEquatable<Box<T>>
        {
            private readonly T _value;

            public Box(T value)
            {
                _value = value;
            }

            public bool Equals(Box<T> other) => EqualityComparer<T>.Default.Equals(_value, other._value);

            public override bool Equals(object? obj) => obj is Box<T> other && Equals(other);

            public override int GetHashCode() => _value == null ? 0 : EqualityComparer<T>.Default.GetHashCode(_value);
        }
    }
}
