/*
 * Browsers the compatibility code recognizes; Unknown is first, so it is the default zero value.
 */
namespace GarmeFen.Portal.Helpers.Compatibility;

public enum KnownBrowser
{
    Unknown,
    UnknownWebKit,
    InternetExplorer,
    Chrome,
    MobileIosChrome,
    MobileAndroidChrome,
    Safari,
    MobileSafari,
    IosApp,
    Firefox,
    Edge
}
