/*
 * Recognises Internet Explorer from Trident or MSIE in the user agent and reports it with all
 * features, unless Chrome Frame will render the page instead.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace GarmeFen.Portal.Helpers.Compatibility
{
	public class InternetExplorerUserAgentParser: IUserAgentParser
	{
		private const int _chromeframeMaxVersion = 8;

		private static readonly Regex IeRegex =
			new(
				pattern: "Trident|MSIE",
				options: RegexOptions.Compiled);

		private static readonly Regex ChromeFrame =
			new(
				pattern: "chromeframe",
				options: RegexOptions.Compiled);

		private static readonly Regex TridentVersion =
			new(
				pattern: @"Trident/(\d+)",
				options: RegexOptions.IgnoreCase | RegexOptions.Compiled);

		public BrowserInformation Parse(
			string userAgent)
		{
			if (!IsIe(userAgent) || WillUseChromeFrame(userAgent))
			{
				return null;
			}

			return new BrowserInformation(KnownBrowser.InternetExplorer, BrowserFeatures.All, GetVersion(userAgent));
		}

		private static bool IsIe(
			string userAgent)
			=> IeRegex.IsMatch(userAgent);

		private bool WillUseChromeFrame(
			string userAgent)
			=> ChromeFrame.IsMatch(userAgent) && GetVersion(userAgent) <= _chromeframeMaxVersion;

		private int GetVersion(
			string userAgent)
		{
			var match = TridentVersion.Match(userAgent);

			if (!match.Success)
			{
				// Without a Trident token, version 7 is assumed.
				return 7;
			}

			// The IE version is the Trident number plus 4, e.g. Trident/7 gives 11 and Trident/4
			// gives 8.
			return int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) + 4;
		}
	}
}
