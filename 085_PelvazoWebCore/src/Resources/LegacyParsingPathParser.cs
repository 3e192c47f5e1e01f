/*
 * Rejoins path segments that were split at an escaped backslash. A part ending in "\" is merged
 * with the part after it through "/", so ["a\", "b", "c"] becomes ["a/b", "c"].
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Resources
{
	[SingleInstance(As = new[] { typeof(ILegacyParsingPathParser) })]
	public class LegacyParsingPathParser : ILegacyParsingPathParser
	{
		public IReadOnlyList<string> ParsePath(IReadOnlyList<string> pathParts) => ParsedPath(pathParts);

		private static List<string> ParsedPath(IReadOnlyList<string> pathParts)
		{
			var parsedPath = new List<string>();
			var next = string.Empty;

			foreach (var part in pathParts)
			{
				if (part.EndsWith("\\", System.StringComparison.Ordinal))
				{
					// Accumulates, so ["a\", "b\", "c"] yields "a/b/c"; a trailing backslash part
					// with no successor is dropped.
					next += part.Substring(0, part.Length - 1) + "/";
					continue;
				}

				parsedPath.Add(next + part);
				next = string.Empty;
			}

			return parsedPath;
		}
	}
}
