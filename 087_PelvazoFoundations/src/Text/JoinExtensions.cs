using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Text
{
    /// <summary>Joins the items of a sequence into one text.</summary>
    public static class JoinExtensions
    {
        /// <summary>The items' texts with <paramref name="separator"/> between them; a null item gives an empty text.</summary>
        public static string Join<T>(this IEnumerable<T> values, string separator = "") => string.Join(separator, values);

        public static string Join<T>(this IEnumerable<T> values, string separator, Func<T, string> toText) =>
            string.Join(separator, values.Select(toText));
    }
}
