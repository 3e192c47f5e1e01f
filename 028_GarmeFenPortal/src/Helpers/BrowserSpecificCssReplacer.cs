using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GarmeFen.Portal.Helpers.Compatibility;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Helpers
{
	public class BrowserSpecificCssReplacer
	{
		static readonly Regex RegionReplacePattern = new Regex(@"/\* #region (.*?)\*/.*?#endregion .*?\*/", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
		static readonly Regex InlineReplacePattern = new Regex(@"/\*(.*?)\*/.*\n", RegexOptions.Compiled);
		static readonly Regex VersionComparePattern = new Regex(@"^(\w+)(==|>=|<=)(\d+)$", RegexOptions.Compiled);
		static readonly Regex BrowserNamePattern = new Regex(@"^\w+", RegexOptions.Compiled);
		static readonly HashSet<string> KnownBrowserNames = Enum.GetNames(typeof(KnownBrowser)).ToHashSet();

		static readonly Dictionary<string, Func<int, int, bool>> Comparisons = new Dictionary<string, Func<int, int, bool>>
		{
			{"<=", (a, b) => a <= b},
			{">=", (a, b) => a >= b},
			{"==", (a, b) => a == b},
		};

		readonly IUserAgent _userAgent;

		public BrowserSpecificCssReplacer(IUserAgent userAgent)
		{
			_userAgent = userAgent;
		}

        public string ReplaceBrowserSpecificCss(string css)
		{
			if (css == null)
			{
				return string.Empty;
			}
            css = RegionReplacePattern.Replace(
                css,
                ReplaceBrowserSpecificCss);
			css = InlineReplacePattern.Replace(css, ReplaceBrowserSpecificCss);
			return css;
		}

		string ReplaceBrowserSpecificCss(Match match)
		{
			var encodedBrowsers = match.Groups[1].Value.Trim();

			var isInverted = encodedBrowsers.StartsWith("~", StringComparison.Ordinal);

			if (isInverted)
			{
				encodedBrowsers = encodedBrowsers.Substring(1).Trim();
			}

			// Only the leading tokens whose first word is a KnownBrowser name count, and the first
			// other token ends the list. An ordinary comment therefore has no tokens and is kept,
			// or dropped when marked with ~. A kept region keeps its marker comments, and the
			// inline pass leaves them because #region is not a browser name.
			var tokens = encodedBrowsers.Split(' ').TakeWhile(t => KnownBrowserNames.Contains(BrowserNamePattern.Match(t).Value)).ToList();
			var matched = tokens.None() || tokens.Any(token =>
			{
				var match2 = VersionComparePattern.Match(token);
				if (match2.Success)
				{
					// Example: for Name>=60 the browser must be Name and its version at least 60.
					// A token with an unsupported operator such as > is still taken, but it is
					// only compared whole against the browser name, so it never matches.
					return _userAgent.Browser.ToString() == match2.Groups[1].Value && Comparisons[match2.Groups[2].Value](_userAgent.BrowserVersion, int.Parse(match2.Groups[3].Value, CultureInfo.InvariantCulture));
				}
				return _userAgent.Browser.ToString() == token;
			});
			if (isInverted)
			{
				matched = !matched;
			}
			return matched ? match.Value : string.Empty;
		}
	}
}
