// Working replacement for ToonNetSerializer's ToonNet.Encode (the one member 028's CurrentAnalysisCopilotTool calls):
// writes strings, numbers, booleans, null, string-keyed dictionaries and sequences as TOON text. Objects become
// "key: value" lines (nested ones indented by two spaces); arrays carry their length ("[N]"): primitives inline
// ("[N]: a,b"), dictionaries of primitives sharing one key set as a table ("[N]{k1,k2}:" and one row a line), anything
// else as "- " list items. Strings are quoted only where they would read as something else.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ToonNetSerializer
{
    public static class ToonNet
    {
        const string Indent = "  ";
        static readonly Regex UnquotedKey = new Regex(@"^[A-Za-z_][A-Za-z0-9_.]*$");
        static readonly Regex NumberLike = new Regex(@"^-?\d+(?:\.\d+)?(?:[eE][+-]?\d+)?$|^0\d+$");

        public static string Encode(object value)
        {
            var lines = new List<string>();
            if (IsPrimitive(value))
                lines.Add(Primitive(value));
            else if (value is IDictionary dictionary)
                WriteObject(lines, dictionary, 0);
            else
                WriteArray(lines, null, ((IEnumerable)value).Cast<object>().ToList(), 0);
            return string.Join("\n", lines);
        }

        static void WriteObject(List<string> lines, IDictionary dictionary, int depth)
        {
            foreach (DictionaryEntry entry in dictionary)
                WriteField(lines, Key(entry.Key), entry.Value, depth);
        }

        static void WriteField(List<string> lines, string key, object value, int depth)
        {
            string indent = Repeat(depth);
            if (IsPrimitive(value))
                lines.Add(indent + key + ": " + Primitive(value));
            else if (value is IDictionary dictionary)
            {
                lines.Add(indent + key + ":");
                WriteObject(lines, dictionary, depth + 1);
            }
            else
                WriteArray(lines, key, ((IEnumerable)value).Cast<object>().ToList(), depth);
        }

        static void WriteArray(List<string> lines, string key, List<object> items, int depth)
        {
            string head = Repeat(depth) + (key ?? string.Empty) + "[" + items.Count.ToString(CultureInfo.InvariantCulture) + "]";
            if (items.All(IsPrimitive))
            {
                lines.Add(head + ":" + (items.Count == 0 ? string.Empty : " " + string.Join(",", items.Select(Primitive))));
                return;
            }

            List<string> fields = TableFields(items);
            if (fields != null)
            {
                lines.Add(head + "{" + string.Join(",", fields.Select(Key)) + "}:");
                foreach (IDictionary row in items)
                    lines.Add(Repeat(depth + 1) + string.Join(",", fields.Select(f => Primitive(row[f]))));
                return;
            }

            lines.Add(head + ":");
            foreach (object item in items)
                WriteListItem(lines, item, depth + 1);
        }

        // A table needs every item to be a dictionary of primitives with the first item's keys, no more, no fewer.
        static List<string> TableFields(List<object> items)
        {
            if (!items.All(i => i is IDictionary d && d.Count > 0 && d.Values.Cast<object>().All(IsPrimitive)))
                return null;
            List<string> fields = ((IDictionary)items[0]).Keys.Cast<object>().Select(k => Convert.ToString(k, CultureInfo.InvariantCulture)).ToList();
            return items.Cast<IDictionary>().All(d => d.Count == fields.Count && fields.All(d.Contains)) ? fields : null;
        }

        static void WriteListItem(List<string> lines, object item, int depth)
        {
            string indent = Repeat(depth);
            if (IsPrimitive(item))
            {
                lines.Add(indent + "- " + Primitive(item));
                return;
            }
            if (item is IDictionary dictionary)
            {
                if (dictionary.Count == 0)
                {
                    lines.Add(indent + "-");
                    return;
                }
                // The first field shares the hyphen's line; the others line up under it.
                var fieldLines = new List<string>();
                WriteObject(fieldLines, dictionary, depth + 1);
                lines.Add(indent + "- " + fieldLines[0].Substring(Repeat(depth + 1).Length));
                lines.AddRange(fieldLines.Skip(1));
                return;
            }
            var arrayLines = new List<string>();
            WriteArray(arrayLines, null, ((IEnumerable)item).Cast<object>().ToList(), depth + 1);
            lines.Add(indent + "- " + arrayLines[0].Substring(Repeat(depth + 1).Length));
            lines.AddRange(arrayLines.Skip(1));
        }

        static bool IsPrimitive(object value) => value is null || value is string || value is bool || value is char || IsNumber(value)
                                                 || !(value is IEnumerable);

        static bool IsNumber(object value) => value is byte || value is sbyte || value is short || value is ushort || value is int
                                              || value is uint || value is long || value is ulong || value is float
                                              || value is double || value is decimal;

        static string Primitive(object value)
        {
            switch (value)
            {
                case null:
                    return "null";
                case bool b:
                    return b ? "true" : "false";
                case double d when double.IsNaN(d) || double.IsInfinity(d):
                case float f when float.IsNaN(f) || float.IsInfinity(f):
                    return "null";
                case double d:
                    return d.ToString("0.################", CultureInfo.InvariantCulture);
                case float f:
                    return ((double)f).ToString("0.#######", CultureInfo.InvariantCulture);
                case IFormattable number when IsNumber(value):
                    return number.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return Text(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        static string Key(object key)
        {
            string text = Convert.ToString(key, CultureInfo.InvariantCulture);
            return UnquotedKey.IsMatch(text) ? text : Quote(text);
        }

        static string Text(string text)
        {
            bool quote = text.Length == 0
                         || char.IsWhiteSpace(text[0]) || char.IsWhiteSpace(text[text.Length - 1])
                         || text == "true" || text == "false" || text == "null"
                         || NumberLike.IsMatch(text)
                         || text.StartsWith("-", StringComparison.Ordinal)
                         || text.IndexOfAny(new[] { ',', ':', '"', '\\', '[', ']', '{', '}', '\n', '\r', '\t' }) >= 0;
            return quote ? Quote(text) : text;
        }

        static string Quote(string text)
        {
            var builder = new StringBuilder("\"");
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\': builder.Append("\\\\"); break;
                    case '"': builder.Append("\\\""); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default: builder.Append(c); break;
                }
            }
            return builder.Append('"').ToString();
        }

        static string Repeat(int depth) => string.Concat(Enumerable.Repeat(Indent, depth));
    }
}
