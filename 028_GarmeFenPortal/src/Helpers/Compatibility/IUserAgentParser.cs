/*
 * Parses a user agent string into BrowserInformation.
 */
namespace GarmeFen.Portal.Helpers.Compatibility;

public interface IUserAgentParser
{
    BrowserInformation Parse(string userAgent);
}
