/*
 * Converts between textual resource paths and segment lists. Parsing URL-decodes the text and
 * splits it on unescaped "/" or "\", with "|" as the escape character. The legacy parser then
 * merges the segments, and the raw segments are re-escaped into the canonical path string.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Resources
{
	[SingleInstance(As = new[] { typeof(IResourcePathEncoder) })]
	public class ResourcePathEncoder : IResourcePathEncoder
	{
		private readonly ILegacyParsingPathParser _legacyParsingPathParser;

		public ResourcePathEncoder(ILegacyParsingPathParser legacyParsingPathParser)
		{
			_legacyParsingPathParser = legacyParsingPathParser;
		}

		public IResourcePath ParsePath(string path)
		{
			var parsed = ParsePathParts(path);
			var escaped = EscapePath(parsed);
			// The escaped string is built from the raw segments, before the legacy merge that
			// produces the path parts.
			return new AbsoluteResourcePath(ParsedPath(parsed), escaped);
		}

		public IRelativeResourcePath ParseRelativePath(string path)
		{
			var parsed = ParsePathParts(path);
			var escaped = EscapePath(parsed);
			return new RelativeResourcePath(ParsedPath(parsed), escaped);
		}

		public string EscapePath(IReadOnlyCollection<string> resourcePath)
		{
			var escapedParts = resourcePath.Select(EscapeSlashes);
			var escaped = escapedParts.Join("/");
			return escaped;
		}

		public string EscapeSlashes(string input)
			=> input.Replace("|", "||").Replace(@"\", @"|\").Replace("/", "|/");

		private static List<string> ParsePathParts(string path)
		{
			var pathParts = new List<string>();
			if (path.IsNullOrEmpty())
				return pathParts;

			var escaped = false;
			var item = string.Empty;
			// Decoding happens before splitting, so "%2F" acts as a real separator.
			var decodedPath = Uri.UnescapeDataString(path);
			foreach (var ch in decodedPath)
			{
				var wasEscaped = escaped;
				escaped = false;
				// An escaped character is kept literally, e.g. "a|/b/c" gives ["a/b", "c"], and
				// "a|\/b" gives "a\" and "b", which the legacy parser joins as "a/b".
				if (!CharacterRequiresEscaping(ch) || wasEscaped)
				{
					item += ch.ToString();
					continue;
				}

				if (ch == '|')
				{
					escaped = true;
					continue;
				}

				// Consecutive separators produce empty segments here; only a trailing empty
				// segment is dropped below.
				pathParts.Add(item);
				item = string.Empty;
			}

			if (item.IsNotEmpty())
				pathParts.Add(item);

			return pathParts;
		}

		private static bool CharacterRequiresEscaping(char ch) => ch == '\\' || ch == '|' || ch == '/';

		private IReadOnlyCollection<string> ParsedPath(IReadOnlyList<string> parsedPath) => _legacyParsingPathParser.ParsePath(parsedPath);
	}
}
