using System.Collections.Generic;
using System.Collections.Immutable;
using System.Text.Json;

using ObmeDor.Core.Warehouse;

namespace ObmeDor.Core.Relational.Profiling;

/// <summary>
/// Represents a comprehensive statistical profile for a database column.
/// Used for key detection and relationship profiling.
/// </summary>
/// <remarks>
/// <para><b>Statistical Metrics:</b></para>
/// <list type="bullet">
/// <item><description>Cardinality metrics (total rows, distinct values)</description></item>
/// <item><description>Data quality indicators (NULL counts, empty string counts)</description></item>
/// <item><description>Data type hints (integer vs. alphanumeric detection)</description></item>
/// <item><description>Value distribution (maximum value, duplicate patterns)</description></item>
/// <item><description>Value frequency dictionary (which values are repeated and how often)</description></item>
/// </list>
/// </remarks>
public record ColumnDataInfo(
    long RowsCount,
    long DistinctCount,
    long NullCount,
    long NullOrEmptyCount,
    long MaxValue,
    bool IsIntValues,
    IReadOnlyDictionary<object, long> ValueCounts)
{
    /// <summary>
    /// Every count is zero, so callers that test DistinctCount treat this profile as a column with
    /// no data.
    /// </summary>
    public static ColumnDataInfo Empty { get; } = new ColumnDataInfo(0, 0, 0, 0, 0, false, ImmutableDictionary<object, long>.Empty);
}
