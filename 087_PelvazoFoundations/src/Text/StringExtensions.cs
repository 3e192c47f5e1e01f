using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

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

        /// <summary>The text with every match of <paramref name="regex"/> taken out.</summary>
        public static string Remove(this string value, Regex regex) => regex.Replace(value, string.Empty);

        /// <summary>Puts <paramref name="prefix"/> before and <paramref name="suffix"/> after the text.</summary>
        public static string SurroundWith(this string value, string prefix, string suffix) => prefix + value + suffix;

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

    
        /// <summary>The parts of the text between the occurrences of <paramref name="separator"/>, empty parts included.</summary>
        public static string[] Split(this string value, string separator)
            => value.Split(new[] { separator }, StringSplitOptions.None);

        /// <summary>Replaces each match of <paramref name="regex"/> with <paramref name="replacement"/>.</summary>
        public static string Replace(this string value, Regex regex, string replacement) => regex.Replace(value, replacement);

        /// <summary>Appends each of the values' texts in turn.</summary>
        public static StringBuilder Append(this StringBuilder builder, params object[] values)
        {
            foreach (var value in values)
                builder.Append(value);
            return builder;
        }

        /// <summary>The values' texts (empty for null values) with <paramref name="separator"/> between them.</summary>
        public static string Join<T>(this IEnumerable<T> values, string separator = "")
            => string.Join(separator, values.Select(v => v?.ToString() ?? string.Empty));

        /// <summary>The texts that <paramref name="selector"/> gives for the values, with <paramref name="separator"/> between them.</summary>
        public static string Join<T>(this IEnumerable<T> values, string separator, Func<T, string> selector)
            => string.Join(separator, values.Select(selector));

        /// <summary>The items as an HTML bulleted list, each item's text HTML-encoded.</summary>
        public static string FormatHtmlList<T>(this IEnumerable<T> items)
            => "<ul>" + string.Concat(items.Select(i => "<li>" + System.Net.WebUtility.HtmlEncode(i?.ToString() ?? string.Empty) + "</li>")) + "</ul>";

        public static bool IsAllWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>Ordinal test of the start of the text; false for a null text.</summary>
        /// <summary>string.Contains with a comparison (the framework's own overload is newer than .NET Framework).</summary>
        public static bool Contains(this string value, string part, StringComparison comparison)
            => value.IndexOf(part, comparison) >= 0;

        public static bool StartsWithOrdinal(this string value, string prefix)
            => value != null && value.StartsWith(prefix, StringComparison.Ordinal);

        public static string ToLowerInvariantSafe(this string value) => value?.ToLowerInvariant();

        public static string CapitalizeFirstCharacter(this string value)
            => string.IsNullOrEmpty(value) ? value : char.ToUpperInvariant(value[0]) + value.Substring(1);

        /// <summary>"ModelServer" gives "modelServer".</summary>
        public static string ToCamelCase(this string value)
            => string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);

        /// <summary>"modelServer" or "model-server" gives "ModelServer".</summary>
        public static string ToPascalCase(this string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            var words = value.Split(new[] { ' ', '-', '_' }, StringSplitOptions.RemoveEmptyEntries);
            return string.Concat(words.Select(w => char.ToUpperInvariant(w[0]) + w.Substring(1)));
        }

        /// <summary>"FiscalYearName" gives "Fiscal Year Name": a space before each capital that follows a lower-case letter or digit.</summary>
        public static string CamelToSpaced(this string value)
            => string.IsNullOrEmpty(value) ? value : Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");

        /// <summary>The singular text for a count of one, else the plural text.</summary>
        public static string OrPlural(this string singular, string plural, int count) => count == 1 ? singular : plural;

        /// <summary>Removes every white-space character.</summary>
        public static string RemoveAllWhitespace(this string value)
            => value == null ? null : new string(value.Where(c => !char.IsWhiteSpace(c)).ToArray());

        /// <summary>Each run of white space becomes one space; leading and trailing white space goes.</summary>
        public static string NormalizeWhitespace(this string value)
            => value == null ? null : Regex.Replace(value, @"\s+", " ").Trim();

        /// <summary>Makes every line break (\r\n, \r or \n) <see cref="Environment.NewLine"/>.</summary>
        public static string NormalizeNewLines(this string value)
            => value == null ? null : Regex.Replace(value, "\r\n|\r|\n", Environment.NewLine);

        /// <summary>Removes control characters (such as line breaks, tabs and NUL) from the text.</summary>
        public static string RemoveControlCharacters(this string value)
            => value == null ? null : new string(value.Where(c => !char.IsControl(c)).ToArray());

        /// <summary>Replaces each space at the start of each line with <paramref name="replacement"/>, e.g. &amp;nbsp; so HTML keeps the indent.</summary>
        public static string ReplaceLeadingSpaces(this string value, string replacement)
            => value == null ? null : Regex.Replace(value, "(?m)^ +", m => string.Concat(Enumerable.Repeat(replacement, m.Length)));

        /// <summary>Indents each line by <paramref name="level"/> times <paramref name="indentLength"/> spaces.</summary>
        public static string IndentAllLines(this string value, int level, int indentLength = DefaultIndentLength)
            => value == null ? null : Regex.Replace(value, "(?m)^", new string(' ', Math.Max(0, level * indentLength)));

        /// <summary>Indents each line but the first by <paramref name="level"/> times <paramref name="indentLength"/> spaces.</summary>
        public static string IndentAllButFirstLine(this string value, int level, int indentLength = DefaultIndentLength)
        {
            if (value == null) return null;
            var lineBreak = value.IndexOf('\n');
            return lineBreak < 0 ? value : value.Substring(0, lineBreak + 1) + value.Substring(lineBreak + 1).IndentAllLines(level, indentLength);
        }

        private const int DefaultIndentLength = 4;

        /// <summary>Replaces the last occurrence of <paramref name="oldValue"/>; the text is unchanged when there is none.</summary>
        public static string ReplaceLastOccurrence(this string value, string oldValue, string newValue)
        {
            if (value == null || string.IsNullOrEmpty(oldValue)) return value;
            var index = value.LastIndexOf(oldValue, StringComparison.Ordinal);
            return index < 0 ? value : value.Substring(0, index) + newValue + value.Substring(index + oldValue.Length);
        }

        /// <summary>Applies each replacement in turn.</summary>
        public static string Replace(this string value, IEnumerable<StringReplacement> replacements)
            => value == null ? null : replacements.Aggregate(value, (current, r) => current.Replace(r.From, r.To));

        /// <summary>Undoes <see cref="Replace(string, IEnumerable{StringReplacement})"/>: each replacement backwards, last first.</summary>
        public static string ReplaceReverse(this string value, IEnumerable<StringReplacement> replacements)
            => value == null ? null : replacements.Reverse().Aggregate(value, (current, r) => current.Replace(r.To, r.From));

        /// <summary>
        /// The first <paramref name="maxLength"/> characters followed by <paramref name="tail"/> (such as "…") when the text
        /// is longer than that, else the text as it is.
        /// </summary>
        public static string TruncateAndAppendTail(this string value, int maxLength, string tail)
            => value == null || value.Length <= maxLength ? value : value.Truncate(maxLength) + tail;

        /// <summary>Whether the text looks like one e-mail address: name@domain.tld, without spaces.</summary>
        public static bool IsEmailAddress(this string value)
            => !string.IsNullOrWhiteSpace(value) && EmailAddressPattern.IsMatch(value.Trim());

        private static readonly Regex EmailAddressPattern =
            new Regex(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public static string EscapeForRegex(this string value) => value == null ? null : Regex.Escape(value);

        /// <summary>Escapes &lt;, &gt;, &amp;, &quot; and &apos; for use in XML text or attribute values.</summary>
        public static string EscapeForXml(this string value) => value == null ? null : SecurityElement.Escape(value);

        /// <summary>Doubles the braces, so that <see cref="string.Format(string, object[])"/> writes them as they are.</summary>
        public static string EscapeForStringFormat(this string value) => value?.Replace("{", "{{").Replace("}", "}}");

        /// <summary>Percent-encodes the text for one segment of a URI path; slashes are encoded too.</summary>
        public static string EncodeForUriPath(this string value) => value == null ? null : Uri.EscapeDataString(value);

        /// <summary>Percent-encodes the text for a value in a URI query string.</summary>
        public static string EncodeForUriQuery(this string value) => value == null ? null : Uri.EscapeDataString(value);

        /// <summary>Appends path segments to a URL, with one slash between each.</summary>
        public static string AddPathToUrl(this string url, params string[] segments)
            => (segments ?? new string[0]).Where(s => !string.IsNullOrEmpty(s))
                                           .Aggregate(url ?? string.Empty, (current, segment) => current.TrimEnd('/') + "/" + segment.TrimStart('/'));

        /// <summary>Escapes &amp; and , as HTML character references, so the text can be an item of a comma-separated list.</summary>
        public static string HtmlEncodeAmpersandAndComma(this string value) => value?.Replace("&", "&amp;").Replace(",", "&#44;");

        /// <summary>Reverses <see cref="HtmlEncodeAmpersandAndComma"/>.</summary>
        public static string HtmlDecodeAmpersandAndComma(this string value) => value?.Replace("&#44;", ",").Replace("&amp;", "&");

        /// <summary>A stand-in for a password: asterisks for a password that is set, the empty text for one that isn't.</summary>
        public static string ToPasswordMask(this string password) => string.IsNullOrEmpty(password) ? password : PasswordMask;

        /// <summary>Undoes <see cref="ToPasswordMask"/>: the mask itself becomes the empty text, any other text stays.</summary>
        public static string RemovePasswordMask(this string value) => value == PasswordMask ? string.Empty : value;

        private const string PasswordMask = "**********";

        public static int ToInt(this string value) => int.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture);

        public static double ToDouble(this string value) => double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);

        public static float ToFloat(this string value) => float.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture);

        public static TEnum ToEnum<TEnum>(this string value) where TEnum : struct => EnumTypeHelper.ToEnum<TEnum>(value);

        public static TEnum ToEnumOrDefault<TEnum>(this string value) where TEnum : struct => EnumTypeHelper.ToEnumOrDefault<TEnum>(value);

        /// <summary>GZip-compresses the text's UTF-8 bytes and gives them as Base64.</summary>
        public static string GZipCompressString(this string value)
        {
            if (value == null) return null;
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal, true))
                {
                    var bytes = Encoding.UTF8.GetBytes(value);
                    gzip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>Reverses <see cref="GZipCompressString"/>.</summary>
        public static string GZipDecompressString(this string value)
        {
            if (value == null) return null;
            using (var input = new MemoryStream(Convert.FromBase64String(value)))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var reader = new StreamReader(gzip, Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
