/*
 * IsLookback answers true or false for a host name or address.
 */
namespace GarmeFen.Portal.Helpers.Admin.Database;

public interface ILoopbackNameChecker
{
    bool IsLookback(string hostNameOrAddress);
}
