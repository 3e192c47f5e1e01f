using System;
using Pelvazo.Attributes;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Null-safe projections: the selector runs only on a value that is there, else the result is
    /// null (or default).
    /// </summary>
    public static class SafeUtils
    {
        [Pure]
        public static TResult? Safe<T, TResult>(this T? source, [InstantHandle] Func<T, TResult> selector) =>
            source == null ? default : selector(source);

        /// <summary>For selectors giving a struct: null when the source is missing.</summary>
        [Pure]
        public static TResult? SafeNullable<T, TResult>(this T? source, [InstantHandle] Func<T, TResult> selector) where TResult : struct =>
            source == null ? null : selector(source);

        /// <summary>For nullable struct sources: the selector gets the value itself.</summary>
        [Pure]
        public static TResult? SafeStruct<T, TResult>(this T? source, [InstantHandle] Func<T, TResult> selector) where T : struct =>
            source.HasValue ? selector(source.Value) : default;
    }
}
