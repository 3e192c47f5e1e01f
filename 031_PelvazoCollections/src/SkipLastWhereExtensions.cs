using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Collections
{
    public static class SkipLastWhereExtensions
    {
        /// <summary>
        /// Drops at most <paramref name="count"/> items from the end, each only while it matches
        /// <paramref name="predicate"/> (030's DrillThroughCellSetSnapshot drops the last row unless it is a summary).
        /// </summary>
        public static IEnumerable<T> SkipLast<T>(this IEnumerable<T> source, int count, Func<T, bool> predicate)
        {
            var items = source.ToList();
            var skipped = 0;
            while (skipped < count && skipped < items.Count && predicate(items[items.Count - 1 - skipped]))
            {
                skipped++;
            }
            return items.Take(items.Count - skipped);
        }
    }
}
