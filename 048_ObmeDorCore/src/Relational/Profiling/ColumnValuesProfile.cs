/*
 * Holds a column's sampled values, each mapped to its occurrence count.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Relational.Profiling
{
    public record ColumnValuesProfile(IReadOnlyDictionary<object, long> SampleCounts);
}
