using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Attributes;

namespace Pelvazo.Collections
{
    public static class EnumExtensions
    {
        /// <summary>Every value TEnum declares, in declaration order of their numbers.</summary>
        [Pure]
        public static IEnumerable<TEnum> AllEnumValuesAsT<TEnum>() where TEnum : struct =>
            Enum.GetValues(typeof(TEnum)).Cast<TEnum>();

        /// <summary>
        /// The TTarget value whose name is value's text, e.g. between a domain enum and its
        /// serialization twin. Throws ArgumentException when TTarget has no such name.
        /// </summary>
        [Pure]
        public static TTarget ConvertByText<TSource, TTarget>(this TSource value) where TTarget : struct =>
            (TTarget)Enum.Parse(typeof(TTarget), value!.ToString());

        /// <summary>
        /// True when value has at least one of the flags set (a zero flag counts as set, as with
        /// Enum.HasFlag).
        /// </summary>
        [Pure]
        public static bool HasAnyFlag<TEnum>(this TEnum value, params TEnum[] flags) where TEnum : Enum =>
            flags.Any(flag => value.HasFlag(flag));

        /// <summary>
        /// The value as stored in text settings (e.g. a theme's legend placement): its name, which
        /// StringExtensions.ToEnum reads back.
        /// </summary>
        [Pure]
        public static string ToValueString<TEnum>(this TEnum value) where TEnum : struct, Enum => value.ToString();

        /// <summary>Parses a value's name (case-sensitive) or number text.</summary>
        public static bool TryParseEnum<TEnum>(string text, out TEnum value) where TEnum : struct =>
            Enum.TryParse(text, false, out value);
    }
}
