/*
 * Caches rendered pivot table HTML fragments under a string key built from the row range, column
 * range, footnote offset and scale factor.
 */
using System;
using System.Collections.Generic;

using GarmeFen.Resources.CellSets;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
	public class PivotTableHtmlCache : IPivotTableHtmlCache
	{
		/// <summary>
		/// The scale factor is rounded to four decimals before formatting, so for example 0.75 and
		/// 0.750004 produce the same key.
		/// </summary>
		private static string CacheKey(CellRange rows, CellRange columns, int footnotesOffset, float scaleFactor)
		{
			// The parts are joined with separators, so different ranges produce different keys.
			// Example: start 1 with count 12 gives "1|12" and start 11 with count 2 gives "11|2".
			return rows.StartIndex.ToPlainString() + "|" + rows.Count.ToPlainString()
				+ "|" + columns.StartIndex.ToPlainString() + "|" + columns.Count.ToPlainString() + "|" + footnotesOffset.ToPlainString()
				+ "|" + Math.Round(scaleFactor, 4).ToPlainString();
		}

		private readonly IDictionary<string, IScriptedHtmlFragment> _htmlCache = new Dictionary<string, IScriptedHtmlFragment>();

		/// <summary>
		/// The key is built again on every call, and lookup or creation is left to GetOrCreateNew
		/// on the per-instance dictionary.
		/// </summary>
		public IScriptedHtmlFragment GetOrAdd(CellRange rows, CellRange columns, int footnotesOffset, float scaleFactor, Func<IScriptedHtmlFragment> newValueFactory)
			=> _htmlCache.GetOrCreateNew(CacheKey(rows, columns, footnotesOffset, scaleFactor), newValueFactory);
	}
}
