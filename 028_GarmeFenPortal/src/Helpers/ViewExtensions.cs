/*
 * HtmlHelper extensions that emit unencoded output after sanitizing it. They cover HTML fragments,
 * script text and objects serialized to JSON.
 */
using System.Web;
using System.Web.Mvc;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Helpers
{
    public static class ViewExtensions
    {
        public static IHtmlString RawSanitizedHtml(this HtmlHelper html, string input)
        {
            return html.Raw(HtmlSanitizer.Sanitize(input));
        }

        public static IHtmlString RawJson<T>(this HtmlHelper html, T obj)
        {
            // The JSON goes through script-block escaping rather than the HTML sanitizer, the same
            // path RawSanitizedScript uses.
            return RawSanitizedScript(html, LegacyWebFormsSerializer.LegacyToJson(obj));
        }

        public static IHtmlString RawSanitizedScript(this HtmlHelper html, string script)
        {
            return html.Raw(HtmlSanitizer.EscapeJavascriptScriptBlock(script));
        }
    }
}
