using System;
using System.Collections.Generic;

namespace Pelvazo.Collections
{
    /// <summary>
    /// A list that may be missing (null, e.g. from <c>Safe</c>) read as an empty list (written from its caller, 048's
    /// StepDependenciesProvider).
    /// </summary>
    public static class OrEmptyListExtensions
    {
        public static IReadOnlyList<T> OrEmptyList<T>(this IReadOnlyList<T> source) => source ?? Array.Empty<T>();
    }
}
