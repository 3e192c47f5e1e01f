// Stand-in for Microsoft.Owin.Infrastructure's cookie managers (the package can't be had here), written from
// the callers: how authentication middleware reads and writes its cookies; the chunking one splits a long
// value over several cookies ("name" holds "chunks-N", the parts are "nameC1".."nameCN").
using System;
using System.Linq;
using System.Text;

namespace Microsoft.Owin.Infrastructure
{
    public interface ICookieManager
    {
        string GetRequestCookie(IOwinContext context, string key);
        void AppendResponseCookie(IOwinContext context, string key, string value, CookieOptions options);
        void DeleteCookie(IOwinContext context, string key, CookieOptions options);
    }

    public class CookieManager : ICookieManager
    {
        public string GetRequestCookie(IOwinContext context, string key) => context.Request.Cookies[key];
        public void AppendResponseCookie(IOwinContext context, string key, string value, CookieOptions options) => context.Response.Cookies.Append(key, value, options);
        public void DeleteCookie(IOwinContext context, string key, CookieOptions options) => context.Response.Cookies.Delete(key, options);
    }

    public class ChunkingCookieManager : ICookieManager
    {
        private const string ChunkPrefix = "chunks-";

        public ChunkingCookieManager() => ChunkSize = 4090;

        /// <summary>The longest Set-Cookie value per chunk (null: no chunking).</summary>
        public int? ChunkSize { get; set; }

        public bool ThrowForPartialCookies { get; set; } = true;

        public string GetRequestCookie(IOwinContext context, string key)
        {
            var value = ReadCookie(context, key);
            if (value == null || !value.StartsWith(ChunkPrefix, StringComparison.Ordinal)
                || !int.TryParse(value.Substring(ChunkPrefix.Length), out var count) || count <= 0)
                return value;

            var text = new StringBuilder();
            for (var i = 1; i <= count; i++)
            {
                var chunk = ReadCookie(context, key + "C" + i);
                if (chunk == null)
                {
                    if (ThrowForPartialCookies)
                        throw new FormatException("The chunked cookie is incomplete: " + (i - 1) + " of " + count + " chunks found.");
                    return value;
                }
                text.Append(chunk);
            }
            return text.ToString();
        }

        public void AppendResponseCookie(IOwinContext context, string key, string value, CookieOptions options)
        {
            var escapedKey = Uri.EscapeDataString(key);
            var template = ResponseCookieCollection.Format(key, "", options);
            // The chunks take room/3 characters of the unescaped value each (a room of 3000 gives
            // 1000-character parts). Microsoft.Owin instead cuts the escaped value itself into
            // room-sized pieces.
            var room = ChunkSize.HasValue ? ChunkSize.Value - template.Length - 3 : int.MaxValue;
            var escapedValue = Uri.EscapeDataString(value ?? "");
            if (!ChunkSize.HasValue || escapedValue.Length <= room + escapedKey.Length)
            {
                WriteCookie(context, key, value, options);
                return;
            }

            // Chunks are cut from the unescaped value so that no escape sequence is split.
            var parts = (value ?? "").Select((c, i) => new { c, i }).GroupBy(x => x.i / Math.Max(1, room / 3)).Select(g => new string(g.Select(x => x.c).ToArray())).ToList();
            WriteCookie(context, key, ChunkPrefix + parts.Count, options);
            for (var i = 0; i < parts.Count; i++)
                WriteCookie(context, key + "C" + (i + 1), parts[i], options);
        }

        public void DeleteCookie(IOwinContext context, string key, CookieOptions options)
        {
            var value = ReadCookie(context, key);
            RemoveCookie(context, key, options);
            if (value != null && value.StartsWith(ChunkPrefix, StringComparison.Ordinal) && int.TryParse(value.Substring(ChunkPrefix.Length), out var count))
                for (var i = 1; i <= count; i++)
                    RemoveCookie(context, key + "C" + i, options);
        }

        /// <summary>Where single cookies are read and written (the OWIN request and response here; a host may use its own collections).</summary>
        protected virtual string ReadCookie(IOwinContext context, string key) => context.Request.Cookies[key];
        /// <summary>
        /// Microsoft.Owin's ChunkingCookieManager has no overridable ReadCookie, WriteCookie or
        /// RemoveCookie hooks and works on the OWIN request and response directly.
        /// SystemWebChunkingCookieManager overrides these three to go through System.Web's cookie
        /// collections.
        /// </summary>
        protected virtual void WriteCookie(IOwinContext context, string key, string value, CookieOptions options) => context.Response.Cookies.Append(key, value, options);
        protected virtual void RemoveCookie(IOwinContext context, string key, CookieOptions options) => context.Response.Cookies.Delete(key, options);
    }
}
