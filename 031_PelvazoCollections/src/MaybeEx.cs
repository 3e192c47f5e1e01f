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
    }
}
