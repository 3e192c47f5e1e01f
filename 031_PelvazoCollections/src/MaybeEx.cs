using System;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Turns plain values into maybes: null becomes None.
    /// </summary>
    public static class MaybeEx
    {
        [Pure]
        public static Maybe<T> Maybe<T>(this T value)
        {
            return new Maybe<T>(value, value != null);
        }

        [Pure]
        public static Maybe<T> Maybe<T>(this T? value) where T : struct
        {
            return value.HasValue ? new Maybe<T>(value.Value, true) : Collections.Maybe.None<T>();
        }

        /// <summary>None for null, else select applied to the value (a null result also gives None).</summary>
        [Pure]
        public static Maybe<TResult> Maybe<T, TResult>(this T value, [InstantHandle] Func<T, TResult> select)
        {
            return value.Maybe().Select(select);
        }

        /// <summary>None for null, else the maybe that select gives for the value.</summary>
        [Pure]
        public static Maybe<TResult> Maybe<T, TResult>(this T value, [InstantHandle] Func<T, Maybe<TResult>> select)
        {
            return value.Maybe().SelectMaybe(select);
        }
    }
}
