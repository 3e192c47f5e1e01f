using System;
using System.Linq;
using HtmlAgilityPack;

namespace Pelvazo.Text
{
    /// <summary>Makes HTML and script safe to put in a page.</summary>
    public static class HtmlSanitizer
    {
        private static readonly string[] ForbiddenElements =
            { "script", "iframe", "frame", "frameset", "object", "embed", "applet", "base", "link", "meta", "form" };

        private static readonly string[] UrlAttributes = { "href", "src", "action", "formaction", "xlink:href", "background", "lowsrc", "dynsrc" };

        /// <summary>
        /// Removes from the HTML what can run script: script-like elements, event handler attributes (on...), URLs with
        /// the javascript: or vbscript: scheme, and style attributes with expressions. Everything else stays.
        /// </summary>
        public static string Sanitize(this string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            var document = new HtmlDocument();
            document.LoadHtml(html);
            foreach (var node in document.DocumentNode.Descendants().ToList())
            {
                if (node.NodeType != HtmlNodeType.Element) continue;
                if (ForbiddenElements.Contains(node.Name, StringComparer.OrdinalIgnoreCase))
                {
                    node.Remove();
                    continue;
                }
                foreach (var attribute in node.Attributes.ToList())
                {
                    if (IsDangerous(attribute))
                        attribute.Remove();
                }
            }
            return document.DocumentNode.OuterHtml;
        }

        /// <summary>Escapes the script for a &lt;script&gt; block: no "&lt;/" or "&lt;!--" in it can end the block early.</summary>
        public static string EscapeJavascriptScriptBlock(this string script)
            => script?.Replace("</", "<\\/").Replace("<!--", "<\\!--");

        private static bool IsDangerous(HtmlAttribute attribute)
        {
            var name = attribute.Name.ToLowerInvariant();
            if (name.StartsWith("on", StringComparison.Ordinal)) return true;
            var value = new string(HtmlEntity.DeEntitize(attribute.Value ?? string.Empty)
                                            .Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray()).ToLowerInvariant();
            if (UrlAttributes.Contains(name))
                return value.StartsWith("javascript:", StringComparison.Ordinal) || value.StartsWith("vbscript:", StringComparison.Ordinal);
            if (name == "style")
                return value.Contains("expression(") || value.Contains("javascript:") || value.Contains("behavior:");
            return false;
        }
    }
}
