/*
 * Parsed user agent: browser, version, feature checks and a mobile flag.
 */
namespace GarmeFen.Portal.Helpers.Compatibility;

public interface IUserAgent
{
    KnownBrowser Browser { get; }
    int BrowserVersion { get; }
    bool Supports(BrowserFeatures feature);

    bool IsMobile { get; }
}
