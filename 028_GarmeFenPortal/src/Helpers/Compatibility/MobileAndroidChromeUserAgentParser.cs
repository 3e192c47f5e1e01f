/*
 * Recognises Chrome on Android and reports it with minimal features and the major version taken
 * from "Chrome/"; any other user agent gives null.
 */
using System.Text.RegularExpressions;


namespace GarmeFen.Portal.Helpers.Compatibility
{
  public class MobileAndroidChromeUserAgentParser : IUserAgentParser
  {

    private static readonly Regex MatchMajorVersionNumber = new("Chrome/(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    /// <summary>
    /// This match is case-sensitive and needs "Android" to appear before "Chrome", so an agent with
    /// the words the other way round is not matched.
    /// </summary>
    private static readonly Regex MobileAndroidChromeRegex = new("Android.*Chrome", RegexOptions.Compiled);
    public BrowserInformation Parse(string userAgent)
    {
      if (!MobileAndroidChromeRegex.IsMatch(userAgent))
        return null;

      return new BrowserInformation(KnownBrowser.MobileAndroidChrome, BrowserFeatures.Minimal, GetVersion(userAgent));
    }

    private int GetVersion(string userAgent)
    {
      Match matchMajorVersionNumber = MatchMajorVersionNumber.Match(userAgent);
      if (!matchMajorVersionNumber.Success)
        return 0;

      // For "Chrome/120.0.6099" the digit run gives 120; an agent with "Chrome" but no
      // "Chrome/digits" passes Parse and gets version 0 from the check above.
      return int.Parse(matchMajorVersionNumber.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

  }
}
