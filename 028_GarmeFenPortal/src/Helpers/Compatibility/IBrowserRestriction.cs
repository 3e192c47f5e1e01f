/*
 * Checks an IUserAgent against one browser and an optional supported version.
 */
namespace GarmeFen.Portal.Helpers.Compatibility;

public interface IBrowserRestriction
{
    KnownBrowser Browser { get; }
    int? SupportedVersion { get; }
    bool IsValid(IUserAgent userAgent);
}
