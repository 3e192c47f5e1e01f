// Stand-in for Microsoft.Owin's cookie collections and options (the package can't be had here), written from the
// callers: request cookies parsed from the Cookie header, response cookies written as Set-Cookie headers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Microsoft.Owin
{
    public enum SameSiteMode
    {
        None = 0,
        Lax = 1,
        Strict = 2
    }

    public class CookieOptions
    {
        public CookieOptions() => Path = "/";

        public string Domain { get; set; }
        public string Path { get; set; }
        public DateTime? Expires { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public SameSiteMode? SameSite { get; set; }
    }

    public class RequestCookieCollection : IEnumerable<KeyValuePair<string, string>>
    {
        public RequestCookieCollection(IDictionary<string, string> store) => Store = store;

        private IDictionary<string, string> Store { get; }

        public string this[string key] => Store.TryGetValue(key, out var value) ? value : null;
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => Store.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ResponseCookieCollection
    {
        public ResponseCookieCollection(IHeaderDictionary headers) => Headers = headers;

        private IHeaderDictionary Headers { get; }

        public void Append(string key, string value) => Append(key, value, new CookieOptions());

        public void Append(string key, string value, CookieOptions options)
            => Headers.AppendValues("Set-Cookie", Format(key, value, options));

        public void Delete(string key) => Delete(key, new CookieOptions());

        /// <summary>
        /// Only appends an already-expired Set-Cookie value for the key in this stub, unlike
        /// Microsoft.Owin, whose Delete also removes any Set-Cookie values already written for that
        /// key before adding the expired one.
        /// </summary>
        public void Delete(string key, CookieOptions options)
            => Append(key, "", new CookieOptions
            {
                Path = options.Path,
                Domain = options.Domain,
                Secure = options.Secure,
                HttpOnly = options.HttpOnly,
                SameSite = options.SameSite,
                Expires = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)
            });

        internal static string Format(string key, string value, CookieOptions options)
        {
            var text = new StringBuilder(Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value ?? ""));
            if (!string.IsNullOrEmpty(options.Domain)) text.Append("; domain=").Append(options.Domain);
            if (!string.IsNullOrEmpty(options.Path)) text.Append("; path=").Append(options.Path);
            if (options.Expires.HasValue)
                text.Append("; expires=").Append(options.Expires.Value.ToUniversalTime().ToString("ddd, dd-MMM-yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture));
            if (options.Secure) text.Append("; secure");
            if (options.HttpOnly) text.Append("; HttpOnly");
            if (options.SameSite.HasValue) text.Append("; SameSite=").Append(options.SameSite.Value);
            return text.ToString();
        }
    }
}
