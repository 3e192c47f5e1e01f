/*
 * Authenticates API users into an OWIN authentication ticket, either with a username and password
 * or with a bearer JWT plus an authentication type and audience.
 */
using Microsoft.Owin.Security;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface IApiUserAuthenticator
    {
        AuthenticationTicket Authenticate(string username, string password);
        AuthenticationTicket AuthenticateJwtToken(string bearerToken, string authenticationType, string audience);
    }
}
