/*
 * Recognises Chrome on iPhone or iPad, where "CriOS" sits between the device name and "Safari",
 * and reports it with minimal features and the major version after "CriOS/"; other agents give
 * null.
 */
using System.Text.RegularExpressions;


namespace GarmeFen.Portal.Helpers.Compatibility
{

  public class MobileIOSChromeUserAgentParser : IUserAgentParser
  {

    private static readonly Regex MobileIosChromeRegex = new("(iPhone|iPad).*CriOS.*Safari", RegexOptions.Compiled);
    private static readonly Regex MatchMajorVersionNumber = new("CriOS/(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    public BrowserInformation Parse(string userAgent)
    {
      if (!MobileIosChromeRegex.IsMatch(userAgent))
        return null;

      return new BrowserInformation(KnownBrowser.MobileIosChrome, BrowserFeatures.Minimal, GetVersion(userAgent));
    }

    private int GetVersion(string userAgent)
    {
      Match matchMajorVersionNumber = MatchMajorVersionNumber.Match(userAgent);
      if (!matchMajorVersionNumber.Success)
        return 0;

      // For "CriOS/119.0.6045" the first digit run gives 119; an agent with "CriOS" but no
      // "/digits" returns 0 at the check above.
      return int.Parse(matchMajorVersionNumber.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
    }

  }
}
