/*
 * Defines the base of path segments and converts between a segment list and slash-separated text.
 * Each subclass renders itself through EncodedPath, and BuildPathString joins those pieces with
 * "/". ParsePath splits on "/" and classifies each piece by pattern as root, parent, set item or
 * property. Names and ids pass through EncodePathItem and DecodePathItem, which swap reserved
 * characters for named tokens and write null as NullId.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System;

namespace ObmeDor.MigrationAssistant.CubeXpress.StagingModel
{
    [XmlInclude(typeof(PathItem))]
    [XmlInclude(typeof(PathRoot))]
    [XmlInclude(typeof(PathSetItem))]
    [XmlInclude(typeof(PathParent))]
    [XmlInclude(typeof(PathProperty))]
    [XmlInclude(typeof(PathObjectReference))]
    public abstract class PathItem
    {
        /// <summary>
        /// Root and parent pieces match only when the whole piece is exactly "#" or "..".
        /// </summary>
        private static readonly Regex PathRootRegex = new Regex(@"^\#$", RegexOptions.Compiled);
        private static readonly Regex PathParentRegex = new Regex(@"^\.\.$", RegexOptions.Compiled);
        /// <summary>
        /// The groups are greedy, so the last bracket pair holds the id. For "a[b][c]" the name is
        /// "a[b]" and the id is "c", and the piece must end with "]".
        /// </summary>
        private static readonly Regex PathSetItemRegex = new Regex(@"^(?<name>.*)\[(?<id>.*)\]$", RegexOptions.Compiled);
        /// <summary>
        /// Tried only after the set-item pattern fails. The last "$" splits name from id: "Col$42"
        /// gives name "Col" and id "42".
        /// </summary>
        private static readonly Regex PathPropertyRegex = new Regex(@"^(?<name>.*)\$(?<id>.*)$", RegexOptions.Compiled);

        public const string Separator = "/";

        /// <summary>
        /// Each entry pairs reserved text with its token. Every token begins with "&amp;" and ends
        /// with ";", and "&amp;" is itself in the list.
        /// </summary>
        public static IReadOnlyList<StringReplacement> ReservedCharacters { get; } = InitializeReservedCharacters();

        /// <summary>
        /// Token written for a null name or id; DecodePathItem turns it back into null.
        /// </summary>
        public const string NullId = "&Null;";

        public abstract string EncodedPath { get; }

        private static IReadOnlyList<StringReplacement> InitializeReservedCharacters()
        {
            return new List<StringReplacement>
            {
                new StringReplacement("&", @"&Ampersand;"),
                new StringReplacement(@"$", @"&Dollar;"),
                new StringReplacement(@"/", @"&ForwardSlash;"),
                new StringReplacement(@"[", @"&LeftBracket;"),
                new StringReplacement(@"]", @"&RightBracket;"),
                new StringReplacement(@"#", @"&Hash;"),
                new StringReplacement(@"..", @"&DotDot;")
            };
        }

        public static string EncodePathItem(string pathItem)
        {
            // Null is mapped to NullId before any replacement runs, so the replacement step never
            // receives null.
            return (pathItem == null) ? NullId : pathItem.Replace(ReservedCharacters);
        }

        public static string DecodePathItem(string pathItem)
        {
            // Inverse of EncodePathItem: NullId is checked first, so it yields null instead of
            // passing through ReplaceReverse.
            return (pathItem == NullId) ? null : pathItem.ReplaceReverse(ReservedCharacters);
        }

        public static IEnumerable<PathItem> ParsePath(string value)
        {
            // Names encoded by EncodePathItem have "/" swapped for a token, so each split piece is
            // one segment.
            string[] pathItems = value.Split(PathItem.Separator);

            // An empty string, or slashes only such as "//", yields an empty path. A partly empty
            // path like "#/" is different: its empty second piece matches no pattern and throws
            // below.
            if (string.IsNullOrEmpty(value) || pathItems.All(p => string.IsNullOrEmpty(p)))
            {
                return new PathItem[] { };
            }

            List<PathItem> path = new List<PathItem>();

            foreach (string item in pathItems)
            {
                // Root and parent are tested before the bracket and dollar forms, so "#" and ".."
                // never reach those patterns.
                if (PathRootRegex.IsMatch(item))
                {
                    path.Add(new PathRoot());
                }
                else if (PathParentRegex.IsMatch(item))
                {
                    path.Add(new PathParent());
                }
                else
                {
                    Match m = PathSetItemRegex.Match(item);
                    if (m.Success)
                    {
                        // Decoding runs after matching, so escaped brackets or dollars inside a
                        // name cannot change how the piece is split.
                        path.Add(new PathSetItem(DecodePathItem(m.Result("${name}")), DecodePathItem(m.Result("${id}"))));
                    }
                    else
                    {
                        m = PathPropertyRegex.Match(item);
                        if (m.Success)
                        {
                            path.Add(new PathProperty(DecodePathItem(m.Result("${name}")), DecodePathItem(m.Result("${id}"))));
                        }
                        else
                        {
                            // A piece that fits none of the four forms aborts the whole parse, and
                            // no partial path is returned.
                            throw new InvalidOperationException("Unrecognized PathItem (" + item + ") in path (" + value + ")");
                        }
                    }
                }
            }
            return path;
        }

        public static string BuildPathString(IEnumerable<PathItem> path)
        {
            // Example: a root, then a set item Tables with id "Sales", then a property Name with a
            // null id gives "#/Tables[Sales]/Name$&Null;", which ParsePath reads back to the same
            // three segments.
            return path.Select(p => p.EncodedPath).Join(Separator);
        }
    }
}
