using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Resources
{
    /// <summary>
    /// <para>
    /// decorator for IResourcePathEncoder to handle parsing of resource Uris in a legacy-compatible way:
    /// escaped slashes will still be treated as path segment separators, e.g.: /Path/To\/Some$Resource.
    /// </para>
    /// <para>
    /// escaped backslashes are handled as usual:
    /// /Path/To\\/Some$Resource is interpreted as an escaped backslash and results in 2 parsedPath elements.
    /// </para>
    /// </summary>
    public class LegacyParsingResourcePathEncoder : IResourcePathEncoder
    {
        private readonly IResourcePathEncoder _decorated;

        public LegacyParsingResourcePathEncoder(IResourcePathEncoder decorated)
        {
            if (decorated is null)
            {
                throw new ArgumentNullException(nameof(decorated));
            }

            _decorated = decorated;
        }

        public IResourcePath ParsePath(string path)
        {
            var unparsedPath = _decorated.ParsePath(path);
            // Only the segments are regrouped; the escaped path from the decorated encoder is kept
            // unchanged.
            return new AbsoluteResourcePath(ParsedPath(unparsedPath.Path), unparsedPath.EscapedPath);
        }

        public IRelativeResourcePath ParseRelativePath(string path)
        {
            var unparsedPath = _decorated.ParseRelativePath(path);
            return new RelativeResourcePath(ParsedPath(unparsedPath.Path), unparsedPath.EscapedPath);
        }

        /// <summary>
        /// A part ending in a backslash is joined with the following part through a slash. Example:
        /// parts "To\" and "Some$Resource" become the single segment "To/Some$Resource".
        /// </summary>
        private static List<string> ParsedPath(IReadOnlyCollection<string> pathParts)
        {
            var segments = new List<string>();
            var currentSegmentAccumulator = string.Empty;

            foreach (var pathPart in pathParts)
            {
                // Ordinal comparison, so only a literal trailing backslash character counts.
                if (pathPart.EndsWith("\\", StringComparison.Ordinal))
                {
                    currentSegmentAccumulator = currentSegmentAccumulator
                        + pathPart.Substring(0, pathPart.Length - 1)
                        + "/";
                }
                else
                {
                    // A part without a trailing backslash closes the segment and resets the
                    // accumulator for the next one.
                    segments.Add(currentSegmentAccumulator + pathPart);
                    currentSegmentAccumulator = string.Empty;
                }
            }

            // If the last part ends in a backslash, its accumulated text is never added, so it is
            // absent from the result.
            return segments;
        }

        public string EscapePath(IReadOnlyCollection<string> resourcePath)
        {
            return _decorated.EscapePath(resourcePath);
        }

        public string EscapeSlashes(string input)
        {
            return _decorated.EscapeSlashes(input);
        }
    }
}
