/*
 * Strips HTML down to a whitelist of elements and per-element attributes, using HtmlAgilityPack to
 * parse the input, walk the tree and write it back out. Sanitize loads the document and hands the
 * root to SanitizeNode. SanitizeNode removes any element not in Whitelist, prunes its attributes
 * through RemoveInvalidAttributes and recurses into children via SanitizeChildren. URL-bearing
 * attributes that pass the name check are also dropped when their value starts with a scripting
 * scheme or a non-image data scheme. A separate extension escapes closing script tags inside
 * inline script text.
 */
using System.Linq;
using HtmlAgilityPack;
using Pelvazo.Text;

namespace GarmeFen.Portal.Helpers
{
    public static class HtmlSanitizer
    {
        /// <summary>
        /// Attributes allowed on every whitelisted element. Most entries below reuse this array
        /// directly or spread it into a longer one.
        /// </summary>
        private static readonly string[] WhitelistGlobalAttributes = ["style", "class", "contenteditable", "id", "title", "dir", "align"];

        private static readonly string[] PelvazoTokenAttributes = ["format", "data-type", "d"];

        /// <summary>
        /// Attribute names whose values go through HasScriptingScheme, but only on elements whose
        /// whitelist entry already permits them.
        /// </summary>
        private static readonly string[] UrlAttributes = ["href", "src", "cite"];

        /// <summary>
        /// Maps an element name to the attribute names it may keep. Any element whose name is
        /// missing here is deleted together with its whole subtree.
        /// </summary>
        private static readonly System.Collections.Generic.IDictionary<string, string[]> Whitelist =
            #region HTML elements and their attributes

            new System.Collections.Generic.Dictionary<string, string[]>
            {
                //Document sections

                {"style", WhitelistGlobalAttributes},
                {"section", WhitelistGlobalAttributes},
                {"nav", WhitelistGlobalAttributes},
                {"article", WhitelistGlobalAttributes},
                {"aside", WhitelistGlobalAttributes},
                {"h1", WhitelistGlobalAttributes},
                {"h2", WhitelistGlobalAttributes},
                {"h3", WhitelistGlobalAttributes},
                {"h4", WhitelistGlobalAttributes},
                {"h5", WhitelistGlobalAttributes},
                {"h6", WhitelistGlobalAttributes},
                {"header", WhitelistGlobalAttributes},
                {"footer", WhitelistGlobalAttributes},
                {"address", WhitelistGlobalAttributes},
                {"main", WhitelistGlobalAttributes},


                //Grouping content
                {"p", WhitelistGlobalAttributes},
                {"hr", WhitelistGlobalAttributes},
                {"pre", WhitelistGlobalAttributes},
                {"blockquote", [.. WhitelistGlobalAttributes, "cite"]},
                {"ol", [.. WhitelistGlobalAttributes, "reversed", "start"]},
                {"ul", WhitelistGlobalAttributes},
                {"li", [.. WhitelistGlobalAttributes, "value"]},
                {"dl", WhitelistGlobalAttributes},
                {"dt", WhitelistGlobalAttributes},
                {"dd", WhitelistGlobalAttributes},
                {"figure", WhitelistGlobalAttributes},
                {"figcaption", WhitelistGlobalAttributes},
                {"div", WhitelistGlobalAttributes},
                //This is both grouping content and inline text semantic 
                {"a", [.. WhitelistGlobalAttributes, "href", "rel", "target"]},

                //Text semantic (inline)
                {"em", WhitelistGlobalAttributes},
                {"strong", WhitelistGlobalAttributes},
                {"small", WhitelistGlobalAttributes},
                {"s", WhitelistGlobalAttributes},
                {"cite", WhitelistGlobalAttributes},
                {"q", [.. WhitelistGlobalAttributes, "cite"]},
                {"dfn", WhitelistGlobalAttributes},
                {"abbr", WhitelistGlobalAttributes},
                {"data", [.. WhitelistGlobalAttributes, "value"]},
                {"time", [.. WhitelistGlobalAttributes, "datetime"]},
                {"code", WhitelistGlobalAttributes},
                {"var", WhitelistGlobalAttributes},
                {"samp", WhitelistGlobalAttributes},
                {"kbd", WhitelistGlobalAttributes},
                {"sub", WhitelistGlobalAttributes},
                {"sup", WhitelistGlobalAttributes},
                {"i", WhitelistGlobalAttributes},
                {"b", WhitelistGlobalAttributes},
                {"u", WhitelistGlobalAttributes},
                {"mark", WhitelistGlobalAttributes},
                {"ruby", WhitelistGlobalAttributes},
                {"rt", WhitelistGlobalAttributes},
                {"rp", WhitelistGlobalAttributes},
                {"bdi", WhitelistGlobalAttributes},
                {"bdo", WhitelistGlobalAttributes},
                {"span", [.. WhitelistGlobalAttributes, .. PelvazoTokenAttributes]},
                {"br", WhitelistGlobalAttributes},
                {"wbr", WhitelistGlobalAttributes},

                //Edits
                {"ins", [.. WhitelistGlobalAttributes, "cite", "datetime"]},
                {"del", [.. WhitelistGlobalAttributes, "cite", "datetime"]},

                //Embedded content 
                {
                    "img", [.. WhitelistGlobalAttributes, "alt",
                        "crossorigin",
                        "height",
                        "width",
                        "ismap", "src",
                        "width", "usemap"]
                },

                //Tabular content
                {"table", [.. WhitelistGlobalAttributes, "cellspacing"]},
                {"caption", WhitelistGlobalAttributes},
                {"colgroup", [.. WhitelistGlobalAttributes, "span"]},
                {"col", [.. WhitelistGlobalAttributes, "span"]},
                {"tbody", WhitelistGlobalAttributes},
                {"thead", WhitelistGlobalAttributes},
                {"tfoot", WhitelistGlobalAttributes},
                {"tr", WhitelistGlobalAttributes},
                {"td", [.. WhitelistGlobalAttributes, "colspan", "headers", "rowspan"]},
                {"th", [.. WhitelistGlobalAttributes, "colspan", "headers", "rowspan", "scope"]},

                //Dep elements - this shouldn't be touched, as it's deprecated, but we'll do it anyway 
                {"basefont", [.. WhitelistGlobalAttributes, "color", "face", "size"]},
                {"font", [.. WhitelistGlobalAttributes, "color", "face", "size"]},
                {"strike", WhitelistGlobalAttributes}
            };

        #endregion

        public static string Sanitize(this string input)
        {
            // Null or empty input yields an empty string rather than null.
            if (input.IsNullOrEmpty()) return string.Empty;

            var document = new HtmlDocument();
            document.LoadHtml(input);

            // The document root is not an element, so it is never removed itself and only its
            // descendants are filtered.
            SanitizeNode(document.DocumentNode);

            return document.DocumentNode.WriteTo();
        }

        private static void SanitizeNode(HtmlNode node)
        {
            if (node.NodeType == HtmlNodeType.Element)
            {
                // The element is removed before its children are visited, so its entire content
                // goes with it, text included. The early return stops recursion into the detached
                // node.
                if (!Whitelist.ContainsKey(node.Name))
                {
                    node.ParentNode.RemoveChild(node);
                    return;
                }

                if (node.HasAttributes)
                {
                    RemoveInvalidAttributes(node);
                }
            }

            // Reached for whitelisted elements and for non-element nodes, which are kept as they
            // are.
            if (node.HasChildNodes)
            {
                SanitizeChildren(node);
            }
        }

        private static void RemoveInvalidAttributes(HtmlNode node)
        {
            // The lookup cannot miss because SanitizeNode only calls this after finding the name
            // in Whitelist.
            string[] validAttributes = Whitelist[node.Name];

            // Iterating from the end lets an attribute be removed without shifting the indices of
            // those not yet visited.
            for (var i = node.Attributes.Count - 1; i >= 0; i--)
            {
                var attribute = node.Attributes[i];
                // An attribute is dropped if its name is not allowed for this element, or if it is
                // an allowed href, src or cite whose value carries a scripting scheme.
                if (!validAttributes.Contains(attribute.Name)
                    || (UrlAttributes.Contains(attribute.Name) && HasScriptingScheme(attribute.Value)))
                {
                    node.Attributes.Remove(attribute);
                }
            }
        }

        private static bool HasScriptingScheme(string url)
        {
            // Entities are decoded first so an encoded scheme such as "&#106;avascript:" is still
            // caught.
            var decoded = HtmlEntity.DeEntitize(url ?? string.Empty) ?? string.Empty;
            // Whitespace and control characters are removed from anywhere in the value and the
            // rest is lower-cased, so " Java\tScript:alert(1)" becomes "javascript:alert(1)".
            var normalized = new string(decoded.Where(c => !char.IsWhiteSpace(c) && !char.IsControl(c)).ToArray()).ToLowerInvariant();

            // javascript: and vbscript: are always rejected. data: URLs are rejected unless they
            // are images, so "data:image/png;base64,..." passes while "data:text/html,..." does
            // not.
            return normalized.StartsWith("javascript:", System.StringComparison.Ordinal)
                || normalized.StartsWith("vbscript:", System.StringComparison.Ordinal)
                || (normalized.StartsWith("data:", System.StringComparison.Ordinal)
                    && !normalized.StartsWith("data:image/", System.StringComparison.Ordinal));
        }

        private static void SanitizeChildren(HtmlNode parentNode)
        {
            // Walking backwards means that removing the current child only shifts siblings that
            // were already processed.
            for (var i = parentNode.ChildNodes.Count - 1; i >= 0; i--)
            {
                SanitizeNode(parentNode.ChildNodes[i]);
            }
        }

        /// <summary>
        /// Null input returns null. Matching ignores case, so "&lt;/SCRIPT&gt;" is also rewritten.
        /// </summary>
        public static string EscapeJavascriptScriptBlock(this string script)
        {
            //Escape </script> blocks embedded in script blocks and replace with <\/script> which won't end the script block.
            return script?.Replace(new System.Text.RegularExpressions.Regex("</script>", System.Text.RegularExpressions.RegexOptions.IgnoreCase), "<\\/script>");
        }
    }
}
