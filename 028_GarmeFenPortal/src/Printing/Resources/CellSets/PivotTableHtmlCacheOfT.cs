/*
 * Caches values per pivot table slice in a dictionary keyed by a string built from the row range,
 * column range, footnote offset and scale factor.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Resources.CellSets;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    /// <summary>
    /// A lookup for getting previously calculated HTML of a pivot table using a key computed from the cell ranges.
    /// </summary>
    public class PivotTableHtmlCache<T> : IPivotTableHtmlCache<T>
    {
        /// <summary>
        /// Entries are never removed, so they live as long as this cache instance.
        /// </summary>
        private readonly IDictionary<string, T> _htmlCache = new Dictionary<string, T>();

        public T GetOrAdd(CellRange rows, CellRange columns, int footnotesOffset, float scaleFactor, Func<T> newValueFactory)
        {
            return _htmlCache.GetOrCreateNew(CacheKey(rows, columns, footnotesOffset, scaleFactor), newValueFactory);
        }

        private static string CacheKey(CellRange rows, CellRange columns, int footnotesOffset, float scaleFactor)
        {
            // Scale is rounded to four decimal places, so floats that differ only beyond that
            // share a key. For example, rows starting at 0 with count 20, columns starting at 5
            // with count 10 and offset 3 give 0|20|5|10|3, followed by the rounded scale.
            return rows.StartIndex.ToPlainString() + "|" + rows.Count.ToPlainString() + "|" + columns.StartIndex.ToPlainString() + "|" + columns.Count.ToPlainString() + "|" + footnotesOffset.ToPlainString() + "|" + Math.Round(scaleFactor, 4).ToPlainString();
        }
    }
}
