using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Pelvazo.Text.Csv
{
    public static class CsvExtensions
    {
        /// <summary>
        /// The items as CSV text: a header line with the names of <typeparamref name="T"/>'s public readable
        /// properties, then one line per item with their values (culture-invariant for numbers and dates).
        /// Values longer than <paramref name="maxValueLength"/> are cut to it; values holding the separator, a quote or
        /// a line break are quoted, with their quotes doubled. Lines end with CR LF.
        /// </summary>
        public static string ToEscapedCsv<T>(this IEnumerable<T> items, string separator = ",", int maxValueLength = int.MaxValue)
        {
            if (items == null) throw new ArgumentNullException(nameof(items));
            if (string.IsNullOrEmpty(separator)) throw new ArgumentException("A separator is needed.", nameof(separator));
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                      .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                                      .ToList();
            var builder = new StringBuilder();
            AppendLine(builder, properties.Select(p => p.Name), separator, maxValueLength);
            foreach (var item in items)
                AppendLine(builder, properties.Select(p => Format(item == null ? null : p.GetValue(item))), separator, maxValueLength);
            return builder.ToString();
        }

        private static void AppendLine(StringBuilder builder, IEnumerable<string> values, string separator, int maxValueLength)
        {
            builder.Append(string.Join(separator, values.Select(v => Escape(v, separator, maxValueLength))));
            builder.Append("\r\n");
        }

        private static string Format(object value)
            => value is IFormattable formattable ? formattable.ToString(null, CultureInfo.InvariantCulture) : value?.ToString() ?? string.Empty;

        private static string Escape(string value, string separator, int maxValueLength)
        {
            if (value.Length > maxValueLength)
                value = value.Substring(0, Math.Max(0, maxValueLength));
            var needsQuotes = value.Contains(separator) || value.IndexOfAny(new[] { '"', '\r', '\n' }) >= 0;
            return needsQuotes ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
        }
    }
}
