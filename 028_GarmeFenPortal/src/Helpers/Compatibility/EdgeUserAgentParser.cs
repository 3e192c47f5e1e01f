/*
 * Recognises Edge user agents by "Edge/" followed by digits, ignoring case, and reports Edge with
 * all features and that number as its version; with no match it returns null.
 */
using System.Text.RegularExpressions;
using Pelvazo.Text;


namespace GarmeFen.Portal.Helpers.Compatibility
{
  public class EdgeUserAgentParser : IUserAgentParser
  {

    private static readonly Regex EdgeRegex = new("Edge/(\\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
    public BrowserInformation Parse(string userAgent)
    {
      Match year = EdgeRegex.Match(userAgent);
      if (!year.Success)
        return null;

      return new BrowserInformation(KnownBrowser.Edge, BrowserFeatures.All, year.Groups[1].Value.ToInt());
    }

  }
}
