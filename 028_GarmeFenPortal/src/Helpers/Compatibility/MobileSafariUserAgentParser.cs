/*
 * Detects mobile Safari from iPhone or iPad followed by Version and Safari tokens. It reports
 * minimal features and the major number after Version/.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace GarmeFen.Portal.Helpers.Compatibility
{
	public class MobileSafariUserAgentParser: IUserAgentParser
	{
		private static readonly Regex MobileSafariRegex =
			new(
				pattern: "(iPhone|iPad).*Version.*Safari",
				options: RegexOptions.Compiled);

		private static readonly Regex MatchMajorVersionNumber =
			new(
				pattern: @"Version/(\d+)",
				options: RegexOptions.IgnoreCase | RegexOptions.Compiled);

		public BrowserInformation Parse(string userAgent)
		{
			if (!MobileSafariRegex.IsMatch(userAgent))
			{
				return null;
			}

			return new BrowserInformation(KnownBrowser.MobileSafari, BrowserFeatures.Minimal, GetVersion(userAgent));
		}

		private int GetVersion(
			string userAgent)
		{
			var match = MatchMajorVersionNumber.Match(userAgent);

			if (!match.Success)
			{
				// A missing version gives 0; e.g. Version/13.1 gives 13, since only the leading
				// digits are captured.
				return 0;
			}

			return int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
		}
	}
}
