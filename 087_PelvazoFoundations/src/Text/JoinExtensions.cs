using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelvazo.Text
{
    public static class JoinExtensions
    {
        /// <summary>The items' texts, separated by the separator.</summary>
        public static string Join<T>(this IEnumerable<T> source, string separator) => string.Join(separator, source);

        /// <summary>The text chosen for each item, separated by the separator.</summary>
        public static string Join<T>(this IEnumerable<T> source, string separator, Func<T, string> text) =>
            string.Join(separator, source.Select(text));
    }
}
