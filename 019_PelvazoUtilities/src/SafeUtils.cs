using System;
using Pelvazo.Attributes;

namespace Pelvazo.Utilities
{
    /// <summary>
    /// Null-safe projections: the selector runs only on a value that is there, else the result is
    /// null (or default). Plain static methods, so "using static" can import them as simple names;
    /// SafeExtensions offers the same as extension methods.
    /// </summary>
    public static class SafeUtils
    {
        [Pure]
        public static TResult? Safe<T, TResult>(T? source, [InstantHandle] Func<T, TResult> selector) =>
            source == null ? default : selector(source);

        /// <summary>For selectors giving a struct: null when the source is missing.</summary>
        [Pure]
        public static TResult? SafeNullable<T, TResult>(T? source, [InstantHandle] Func<T, TResult> selector) where TResult : struct =>
            source == null ? null : selector(source);

        /// <summary>For nullable struct sources: the selector gets the value itself.</summary>
        [Pure]
        public static TResult? SafeStruct<T, TResult>(T? source, [InstantHandle] Func<T, TResult> selector) where T : struct =>
            source.HasValue ? selector(source.Value) : default;
    }

    /// <summary>
    /// SafeUtils as extension methods.
    /// </summary>
    public static class SafeExtensions
    {
        [Pure]
        public static TResult? Safe<T, TResult>(this T? source, [InstantHandle] Func<T, TResult> selector) =>
            SafeUtils.Safe(source, selector);

        [Pure]
        public static TResult? SafeNullable<T, TResult>(this T? source, [InstantHandle] Func<T, TResult> selector) where TResult : struct =>
            SafeUtils.SafeNullable(source, selector);

        [Pure]
        public static TResult? SafeStruct<T, TResult>(this T? source, [InstantHandle] Func<T, TResult> selector) where T : struct =>
            SafeUtils.SafeStruct(source, selector);
    }
}
