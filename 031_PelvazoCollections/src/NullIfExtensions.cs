using System;
using System.Collections.Generic;

namespace Pelvazo.Collections
{
    public static class NullIfExtensions
    {
        /// <summary>
        /// The list, or null when it is null or matches the predicate (e.g. an empty list read as none).
        /// </summary>
        public static IReadOnlyList<T>? NullIf<T>(this IReadOnlyList<T>? source, Func<IReadOnlyList<T>, bool> predicate)
            => source == null || predicate(source) ? null : source;
    }
}
