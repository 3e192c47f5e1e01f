/*
 * Declares two positional records, one holding user IDs and a display name, one holding a token
 * and an error string.
 */
namespace GarmeFen.Portal.Controllers
{
    public record DemoUserRequest(string UserId, string DisplayName, string DisplayId);
    public record SSOAuthenticationResponse(string Token, string Error);
}
