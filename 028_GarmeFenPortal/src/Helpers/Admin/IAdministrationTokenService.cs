/*
 * Issues new token strings and checks whether a token is valid.
 */
namespace GarmeFen.Portal.Helpers.Admin;

public interface IAdministrationTokenService
{
    string IssueNewToken();
    bool IsValid(string token);
}
