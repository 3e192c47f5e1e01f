/*
 * Adds a Match helper that turns an IMaterializedRange into a result by calling one of two
 * callbacks, chosen by the value's runtime type.
 */
using System;
using Pelvazo.Attributes;

namespace ObmeDor.Core.IncrementalLoad;

public static class MaterializedRangeExtensions
{
    /// <summary>
    /// A null range, or any implementation other than the two records, matches the discard arm and
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    [Pure]
    public static T Match<T>(this IMaterializedRange materializedRange, 
        [InstantHandle] Func<MaterializedRange, T> materialized,
        [InstantHandle] Func<NotMaterialized, T> notMaterialized) =>
        materializedRange switch
        {
            MaterializedRange m => materialized(m),
            NotMaterialized nm => notMaterialized(nm),
            _ => throw new ArgumentOutOfRangeException(nameof(materializedRange))
        };
}
