/*
 * Contract for caching a value per pivot table slice, footnote offset and scale, using a factory
 * on misses.
 */
using System;
using GarmeFen.Resources.CellSets;

namespace GarmeFen.Portal.Printing.Resources.CellSets
{
    public interface IPivotTableHtmlCache<T>
    {
        T GetOrAdd(CellRange rows, CellRange columns, int footnotesOffset, float scaleFactor, Func<T> newValueFactory);
    }
}
