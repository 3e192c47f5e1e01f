/*
 * Copies any sequence into a new list exposed read-only, enumerating the source exactly once.
 */
using System.Collections.Generic;

namespace ObmeDor.Core.Experimental;

public static class EnumerableExtensions
{
    public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> source)
    {
        return new List<T>(source);
    }
}
