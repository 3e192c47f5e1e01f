/*
 * A style sheet backed by a Less resource embedded in an assembly, read through the text reader on
 * each content access. Dependencies come from scanning that content for import lines: quoted
 * imports are taken as written, and url imports are resolved against this sheet's own dotted Id.
 * The hash comes from the text reader, and equality is by resource name and assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GarmeFen.Core;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.StyleSheets
{
    public class EmbeddedStyleSheet : IStyleSheet
    {
        private readonly IEmbeddedTextReader _textReader;
        private readonly string _resourceName;
        private readonly Assembly _assembly;

        private static readonly Regex RelativeReferencesPattern = new Regex("^@import url\\('(?<path>.*?)\\.less'\\);", RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex AbsoluteReferencePattern = new Regex("^(//)?@import \"(?<path>.*?)(\\.less)?\";", RegexOptions.Multiline | RegexOptions.Compiled);

        public EmbeddedStyleSheet(string resourceName, Assembly assembly, IEmbeddedTextReader textReader)
        {
            _textReader = textReader;
            _resourceName = resourceName;
            _assembly = assembly;
        }

        public string Id => RemoveExtension(_resourceName);

        public static string RemoveExtension(string resourceName)
        {
            // Replace removes every occurrence of ".less" in the name, not only a trailing one.
            return resourceName.Replace(".less", string.Empty);
        }

        public Less Content => new Less(_textReader.GetText(_assembly, _resourceName));

        /// <summary>
        /// The resource is read again and scanned again on each access.
        /// </summary>
        public IEnumerable<string> Dependencies => FindDependencies(Content);
        public string Hash() => _textReader.Hash(_assembly, _resourceName);

        private IEnumerable<string> FindDependencies(string lessContent)
        {
            // ToList runs both regex scans once for each call instead of on every later
            // enumeration.
            return AbsoluteReferences(lessContent).Concat(RelativeReferences(lessContent)).ToList();
        }

        private static IEnumerable<string> AbsoluteReferences(string lessContent)
        {
            return AbsoluteReferencePattern.Matches(lessContent)
                .Cast<Match>()
                .Select(match => match.Groups["path"].Value);
        }

        private IEnumerable<string> RelativeReferences(string lessContent)
        {
            return RelativeReferencesPattern.Matches(lessContent)
                .Cast<Match>()
                .Select(match => ResolveRelativeReferencePath(match.Groups["path"].Value));
        }

        private string ResolveRelativeReferencePath(string referencePath)
        {
            // For example, Id "Web.Styles.Main" with reference "../Common/colors" gives the folder
            // parts [Web, Styles], one "..", and the path [Common, colors]. Dropping one folder
            // part leaves [Web], so the result is "Web.Common.colors".
            var currentStyleSheetPathParts = Id.Split('.').SkipLast(1);
            var relativeParts = referencePath.Split('/').TakeWhile(p => p == "..");
            // SkipWhile removes only the leading ".." segments, so any ".." later in the path is
            // kept as a literal part.
            var pathParts = referencePath.Split('/').SkipWhile(p => p == "..");
            return currentStyleSheetPathParts.SkipLast(relativeParts.Count()).Concat(pathParts).Join(".");
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is EmbeddedStyleSheet other && string.Equals(_resourceName, other._resourceName) && _assembly.Equals(other._assembly);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (_resourceName.GetHashCode() * 397) ^ _assembly.GetHashCode();
            }
        }

        public override string ToString()
        {
            return "Embedded style sheet: " + Id;
        }
    }
}
