using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Pelvazo.Text
{
    /// <summary>Extension methods on texts: formatting, emptiness tests, comparison, shortening.</summary>
    public static class StringExtensions
    {
        /// <summary><see cref="string.Format(string, object[])"/> with the current culture.</summary>
        public static string FormatWith(this string format, params object[] args)
            => string.Format(CultureInfo.CurrentCulture, format, args ?? new object[] { null });

        public static string FormatWith(this string format, IFormatProvider provider, params object[] args)
            => string.Format(provider, format, args ?? new object[] { null });

        /// <summary>
        /// Like <see cref="FormatWith(string, object[])"/>, but a format that doesn't fit its arguments
        /// (a hole with no argument, a broken brace) gives the format followed by the arguments instead of throwing.
        /// </summary>
        public static string FormatWithSafe(this string format, params object[] args)
        {
            if (format == null) return null;
            args ??= new object[] { null };
            try
            {
                return string.Format(CultureInfo.CurrentCulture, format, args);
            }
            catch (FormatException)
            {
                return args.Length == 0 ? format : format + " (" + string.Join(", ", args.Select(a => a?.ToString() ?? "null")) + ")";
            }
        }

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNotEmpty(this string value) => !string.IsNullOrEmpty(value);

        public static bool IsEmpty(this string value) => string.IsNullOrEmpty(value);

        public static bool IsNotEmptyOrWhiteSpace(this string value) => !string.IsNullOrWhiteSpace(value);

        /// <summary>Null for a null or empty text, else the text.</summary>
        public static string NullIfEmpty(this string value) => string.IsNullOrEmpty(value) ? null : value;

        /// <summary>Ordinal comparison that ignores case; two nulls are equal.</summary>
        public static bool EqualsIgnoreCase(this string value, string other)
            => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

        /// <summary>Puts the text between the pair of characters of <paramref name="type"/>; parentheses when none is given.</summary>
        public static string SurroundWith(this string value, SurroundType type = SurroundType.Parentheses)
        {
            switch (type)
            {
                case SurroundType.Parentheses: return "(" + value + ")";
                case SurroundType.SquareBrace: return "[" + value + "]";
                case SurroundType.CurlyBracket:
                case SurroundType.Pair: return "{" + value + "}";
                case SurroundType.Quotes:
                case SurroundType.DoubleQuotes: return "\"" + value + "\"";
                case SurroundType.Single: return "'" + value + "'";
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>Puts <paramref name="surround"/> before and after the text.</summary>
        public static string SurroundWith(this string value, string surround) => surround + value + surround;

        /// <summary>The first <paramref name="maxLength"/> characters; a shorter text (or null) is returned as it is.</summary>
        public static string Truncate(this string value, int maxLength)
        {
            if (maxLength < 0) throw new ArgumentOutOfRangeException(nameof(maxLength), maxLength, "The length can't be negative.");
            return value == null || value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Appends <paramref name="suffix"/>, first shortening the text so that the result is at most
        /// <paramref name="maxLength"/> characters long.
        /// </summary>
        public static string AppendSuffix(this string value, string suffix, int maxLength)
        {
            suffix ??= string.Empty;
            var room = Math.Max(0, maxLength - suffix.Length);
            return (value ?? string.Empty).Truncate(room) + suffix;
        }

        /// <summary>Replaces each character that Windows doesn't allow in a file name with an underscore.</summary>
        public static string EscapeForWindowsFileName(this string value)
        {
            if (value == null) return null;
            var invalid = Path.GetInvalidFileNameChars();
            var builder = new StringBuilder(value.Length);
            foreach (var c in value)
                builder.Append(invalid.Contains(c) || c < 32 ? '_' : c);
            return builder.ToString();
        }

        /// <summary>
        /// Replaces every occurrence of any of <paramref name="characters"/> with
        /// <paramref name="replacement"/>; a replacement of '\0' removes them instead.
        /// </summary>
        public static string Replace(this string value, char[] characters, char replacement)
        {
            if (value == null) return null;
            var builder = new StringBuilder(value.Length);
            foreach (var c in value)
            {
                if (Array.IndexOf(characters, c) < 0) builder.Append(c);
                else if (replacement != '\0') builder.Append(replacement);
            }
            return builder.ToString();
        }

        /// <summary>The items' texts joined with <paramref name="separator"/> between them.</summary>
        public static string Join<T>(this System.Collections.Generic.IEnumerable<T> values, string separator) => string.Join(separator, values);
    }
}
