using System;
using System.Globalization;
using System.Text;

namespace Pelvazo.Text
{
    /// <summary>Texts of values: culture-independent numbers and ids for keys, names and markup.</summary>
    public static class ToStringExtensions
    {
        public static string ToPlainString(this int value) => value.ToString(CultureInfo.InvariantCulture);

        public static string ToPlainString(this long value) => value.ToString(CultureInfo.InvariantCulture);

        public static string ToPlainString(this uint value) => value.ToString(CultureInfo.InvariantCulture);

        public static string ToPlainString(this float value) => value.ToString("R", CultureInfo.InvariantCulture);

        public static string ToPlainString(this double value) => value.ToString("R", CultureInfo.InvariantCulture);

        public static string ToPlainString(this decimal value) => value.ToString(CultureInfo.InvariantCulture);

        /// <summary>The 32 hexadecimal digits of the GUID, without hyphens or braces.</summary>
        public static string FormatShort(this Guid value) => value.ToString("N", CultureInfo.InvariantCulture);

        /// <summary>The value's text, or null for a null value.</summary>
        public static string ToStringSafe(this object value) => value?.ToString();

        /// <summary>The number as a version text with at least a major and a minor part: 2019.3 gives "2019.3", 7 gives "7.0".</summary>
        public static string ToVersionString(this double value) => value.ToString("0.0##########", CultureInfo.InvariantCulture);

        /// <summary>The GUID's 16 bytes as 32 lower-case hexadecimal digits, usable in element ids and content ids.</summary>
        public static string ToHexString(this Guid value)
        {
            var bytes = value.ToByteArray();
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
                builder.Append(b.ToString("x2"));
            return builder.ToString();
        }
    }
}
