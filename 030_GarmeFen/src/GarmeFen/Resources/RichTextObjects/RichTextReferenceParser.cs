using HtmlAgilityPack;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GarmeFen.Core.Localization;
using Pelvazo.Collections;

namespace GarmeFen.Resources.RichTextObjects
{
    /// <summary>
    /// Enumerates the ResourceReference ids in the RichTextObject.
    /// </summary>
    public class RichTextReferenceParser
    {
        /// <summary>
        /// Construct a RichTextReferenceParser.
        /// </summary>
        /// <param name="token">The Pelvazo reference token to look for.</param>
        public RichTextReferenceParser(string token)
        {
            // Matches only elements whose class attribute begins with the token, so a token placed
            // later in the class list is not found.
            XPath = "//*[starts-with(@class, '" + token + "')]";
            // Captures the braced guid after "token:", e.g. "{...}", which Guid's constructor
            // accepts with the braces included.
            Regex = new Regex(token + ":({[^}]+})", RegexOptions.Compiled);
        }

        /// <summary>
        /// Enumerate the ResourceReference ids in the RichTextObject.
        /// </summary>
        /// <param name="content">The content to parse.</param>
        /// <returns>The ResourceReference ids.</returns>
        public IEnumerable<Guid> Parse(LocalizableString content)
        {
            return GetReferenceGuids(ParseReferenceClasses(content));
        }

        /// <summary>
        /// Enumerate the ResourceReference ids in the RichTextObject.
        /// </summary>
        /// <param name="pelvazoTokenNode">The token node containing a class reference.</param>
        /// <returns>The Pelvazo Reference guids.</returns>
        public IEnumerable<Guid> Parse(HtmlNode pelvazoTokenNode)
        {
            return GetReferenceGuids(new[] { GetNodeClass(pelvazoTokenNode) });
        }

        IEnumerable<Guid> GetReferenceGuids(IEnumerable<string> readOnlyList)
        {
            return readOnlyList
                .Select(n => Regex.Match(n))
                .Where(match => match.Success && match.Groups.Count > 1)
                .Select(match => new Guid(match.Groups[1].Value));
        }

        IEnumerable<string> ParseReferenceClasses(LocalizableString content)
        {
            // Collects classes from every culture's content, so a reference used in any one
            // language is kept.
            return content.GetAllCultureValues().Select(c => c.Value).SelectMany(UsedReferenceClasses).Distinct();
        }

        IEnumerable<string> UsedReferenceClasses(string contentHtml)
        {
            var pageDoc = new HtmlDocument();
            pageDoc.LoadHtml(contentHtml);
            // Content with parse errors is still searched, since the parser recovers from minor
            // errors and references used only in that culture must be kept.
            return GetNodeClass(pageDoc);
        }

        private IEnumerable<string> GetNodeClass(HtmlDocument htmlDocument)
        {
            // SelectNodes returns null when nothing matches, hence the fallback to an empty
            // sequence.
            return htmlDocument.DocumentNode.SelectNodes(XPath)?.Cast<HtmlNode>().Select(GetNodeClass) ??
                   Enumerable.Empty<string>();
        }

        static string GetNodeClass(HtmlNode pelvazoTokenNode)
        {
            // Assumes the node has a class attribute; the XPath used for document parsing
            // guarantees it, but a node passed in directly may not.
            return pelvazoTokenNode.Attributes["class"].Value;
        }

        private string XPath { get; }
        private Regex Regex { get; }
    }
}
