using System.Globalization;
using System.Text.RegularExpressions;

namespace GarmeFen.Portal.Helpers.Compatibility
{
    /// <summary>
    /// A browser told by a pattern of its user agent (UserAgentFactory's list): an agent matching the pattern (case
    /// ignored) is that browser with the given features; its version is the number after the matched name and a slash
    /// ("Chrome/120" gives 120), 0 when none follows. Other agents give null.
    /// </summary>
    public class CustomUserAgentParser : IUserAgentParser
    {
        private readonly KnownBrowser _browser;
        private readonly BrowserFeatures _features;
        private readonly Regex _regex;

        public CustomUserAgentParser(KnownBrowser browser, string pattern, BrowserFeatures features)
        {
            _browser = browser;
            _features = features;
            _regex = new Regex("(?:" + pattern + ")(?:/(\\d+))?", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        public BrowserInformation Parse(string userAgent)
        {
            var match = _regex.Match(userAgent);
            if (!match.Success)
                return null;

            var version = match.Groups[1].Success ? int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
            return new BrowserInformation(_browser, _features, version);
        }
    }
}
