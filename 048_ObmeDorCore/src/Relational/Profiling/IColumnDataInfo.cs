/*
 * Contract for the profiling results of one column: counts, the maximum value, a flag for integer
 * values and the most frequent values with their counts, plus a way to copy them.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Profiling;

public interface IColumnDataInfo
{
    long DistinctCount { get; }
    long MaxValue { get; }
    bool IsIntValues { get; }
    long RowsCount { get; }
    long NullCount { get; }
    long NullOrEmptyCount { get; }
    /// <summary>
    /// Each pair holds a column value and the number of rows holding it.
    /// </summary>
    IReadOnlyList<KeyValuePair<object, long>> ValueCounts { get; }
    IColumnDataInfo Clone();
}
