using System;

namespace Pelvazo.Collections
{
    /// <summary>
    /// Passes a value to a function (048's TabularRelationshipConverter chains it after `?.`).
    /// </summary>
    public static class LetExtensions
    {
        public static TResult Let<T, TResult>(this T value, Func<T, TResult> func) => func(value);
    }
}
