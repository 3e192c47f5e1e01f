/*
 * Builds help links for templates. Only system content gets a link, and its id is derived from the
 * resource's folder path.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Resources;
using Pelvazo.Text;

namespace GarmeFen.Portal.Controls
{
	[SingleInstance(As = new[] { typeof(IFunctionHelpUrlBuilder) })]
	public class FunctionHelpUrlBuilder : IFunctionHelpUrlBuilder
	{
		public string Build(Resource templateResource)
		{
			if (!templateResource.IsSystemContent)
			{
				return string.Empty;
			}

			return HelpUrlGenerator.Url(HelpUrlId(templateResource));
		}

		public static string HelpUrlId(Resource templateResource)
		{
			// Skips the root segment, strips from each segment any bracketed span (first "(" to
			// last ")") and every non-word character, then joins the segments with "_". Example:
			// Root\Stats\Mean (old) gives F_Stats_Mean.
			string pageName = templateResource.Properties.FolderPathWithName
				.Split(@"\")
				.Skip(1) // the first is site root
				.Select(s => s.Remove(InvalidUrlPatterns))
				.Join("_");
			return $"F_{pageName}";
		}

		private static readonly Regex InvalidUrlPatterns = new Regex(@"\(.*\)|[^\w\d]", RegexOptions.Compiled);
	}
}
