using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    public static class EquivalenceExtensions
    {
        /// <summary>
        /// True when both sequences hold the same items in any order: as many items, each item of
        /// the first matching its own item of the second by <paramref name="equals"/>.
        /// </summary>
        public static bool AreEquivalent<T>(this IEnumerable<T> first, IEnumerable<T> second, Func<T, T, bool> equals)
        {
            var unmatched = second.ToList();
            foreach (var item in first)
            {
                var index = unmatched.FindIndex(other => equals(item, other));
                if (index < 0)
                    return false;
                unmatched.RemoveAt(index);
            }
            return unmatched.Count == 0;
        }
    }
}
