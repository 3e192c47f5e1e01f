using System;
using System.Collections.Generic;

namespace Pelvazo.Text
{
    public static class StringDictionaryExtensions
    {
        /// <summary>
        /// Reads "k1=v1&amp;k2=v2" style text (separators given) into a dictionary, each key and value
        /// passed through <paramref name="decode"/>. Empty pairs are skipped; a pair without the
        /// key-value separator gets an empty value; a repeated key keeps its last value.
        /// </summary>
        public static Dictionary<string, string> ToDictionary(this string text, string pairSeparator, string keyValueSeparator, Func<string, string> decode)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in (text ?? string.Empty).Split(new[] { pairSeparator }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf(keyValueSeparator, StringComparison.Ordinal);
                var key = at < 0 ? pair : pair.Substring(0, at);
                var value = at < 0 ? string.Empty : pair.Substring(at + keyValueSeparator.Length);
                result[decode(key)] = decode(value);
            }
            return result;
        }
    }
}
