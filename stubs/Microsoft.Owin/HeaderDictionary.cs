// Stand-in for Microsoft.Owin's header and string collections (the package can't be had here), written from the
// callers: views over the OWIN environment's IDictionary<string, string[]> header maps and parsed query/form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Owin
{
    public interface IReadableStringCollection : IEnumerable<KeyValuePair<string, string[]>>
    {
        /// <summary>The values under the key joined with ',' (null when absent).</summary>
        string this[string key] { get; }
        string Get(string key);
        IList<string> GetValues(string key);
    }

    public interface IFormCollection : IReadableStringCollection
    {
    }

    public interface IHeaderDictionary : IReadableStringCollection, IDictionary<string, string[]>
    {
        new string this[string key] { get; set; }
        void Append(string key, string value);
        void AppendValues(string key, params string[] values);
        void Set(string key, string value);
        void SetValues(string key, params string[] values);
    }

    public class ReadableStringCollection : IReadableStringCollection
    {
        public ReadableStringCollection(IDictionary<string, string[]> store) => Store = store;

        private IDictionary<string, string[]> Store { get; }

        public string this[string key] => Get(key);
        public string Get(string key) => Store.TryGetValue(key, out var values) && values != null ? string.Join(",", values) : null;
        public IList<string> GetValues(string key) => Store.TryGetValue(key, out var values) ? values : null;
        public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator() => Store.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class FormCollection : ReadableStringCollection, IFormCollection
    {
        public FormCollection(IDictionary<string, string[]> store) : base(store)
        {
        }
    }

    public class HeaderDictionary : IHeaderDictionary
    {
        public HeaderDictionary(IDictionary<string, string[]> store) => Store = store ?? throw new ArgumentNullException(nameof(store));

        private IDictionary<string, string[]> Store { get; }

        public string this[string key]
        {
            get => Get(key);
            set => Set(key, value);
        }

        string[] IDictionary<string, string[]>.this[string key]
        {
            get => Store[key];
            set => Store[key] = value;
        }

        public string Get(string key) => Store.TryGetValue(key, out var values) && values != null && values.Length > 0 ? string.Join(",", values) : null;
        public IList<string> GetValues(string key) => Store.TryGetValue(key, out var values) ? values : null;

        /// <summary>
        /// Adds the value as a further array entry in this stub, even when it is null or blank.
        /// Microsoft.Owin's Append skips blank values and otherwise merges the value into one
        /// comma-joined entry, so ["a"] followed by "b" gives ["a,b"] there but ["a","b"] here.
        /// </summary>
        public void Append(string key, string value)
            => Store[key] = Store.TryGetValue(key, out var values) && values != null ? values.Concat(new[] { value }).ToArray() : new[] { value };

        public void AppendValues(string key, params string[] values)
            => Store[key] = Store.TryGetValue(key, out var existing) && existing != null ? existing.Concat(values).ToArray() : values;

        /// <summary>
        /// Removes the header only for null in this stub, so "" or "  " is stored as a value;
        /// Microsoft.Owin's Set removes the header for any null, empty or whitespace value.
        /// </summary>
        public void Set(string key, string value)
        {
            if (value == null) Store.Remove(key);
            else Store[key] = new[] { value };
        }

        public void SetValues(string key, params string[] values)
        {
            if (values == null || values.Length == 0) Store.Remove(key);
            else Store[key] = values;
        }

        public ICollection<string> Keys => Store.Keys;
        public ICollection<string[]> Values => Store.Values;
        public int Count => Store.Count;
        public bool IsReadOnly => Store.IsReadOnly;
        public void Add(string key, string[] value) => Store.Add(key, value);
        public void Add(KeyValuePair<string, string[]> item) => Store.Add(item);
        public bool ContainsKey(string key) => Store.ContainsKey(key);
        public bool Remove(string key) => Store.Remove(key);
        public bool Remove(KeyValuePair<string, string[]> item) => Store.Remove(item);
        public bool TryGetValue(string key, out string[] value) => Store.TryGetValue(key, out value);
        public void Clear() => Store.Clear();
        public bool Contains(KeyValuePair<string, string[]> item) => Store.Contains(item);
        public void CopyTo(KeyValuePair<string, string[]>[] array, int arrayIndex) => Store.CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<string, string[]>> GetEnumerator() => Store.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Parses "a=1&amp;b=2" (query strings and url-encoded forms) into a name → values map.</summary>
    internal static class OwinHelpers
    {
        public static IDictionary<string, string[]> ParseQuery(string text)
        {
            var result = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            foreach (var pair in (text ?? "").TrimStart('?').Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var i = pair.IndexOf('=');
                var name = Decode(i < 0 ? pair : pair.Substring(0, i));
                var value = i < 0 ? "" : Decode(pair.Substring(i + 1));
                if (!result.TryGetValue(name, out var list)) result[name] = list = new List<string>();
                list.Add(value);
            }
            return result.ToDictionary(p => p.Key, p => p.Value.ToArray(), StringComparer.OrdinalIgnoreCase);
        }

        private static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        public static IDictionary<string, string> ParseCookies(string header)
        {
            var result = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var part in (header ?? "").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var i = part.IndexOf('=');
                if (i <= 0) continue;
                var name = part.Substring(0, i).Trim();
                if (!result.ContainsKey(name))
                    result[name] = Uri.UnescapeDataString(part.Substring(i + 1).Trim());
            }
            return result;
        }
    }
}
