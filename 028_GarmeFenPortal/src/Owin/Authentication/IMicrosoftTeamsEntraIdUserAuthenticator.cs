/*
 * Validates a token string asynchronously, then turns the validation result into an OWIN
 * authentication ticket with a caller-chosen authentication type, so validation must run first.
 */
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface IMicrosoftTeamsEntraIdUserAuthenticator
    {
        Task<TokenValidationResult> ValidateToken(string token);
        Task<AuthenticationTicket> AuthenticationTicketFromTokenValidationResult(
            TokenValidationResult tokenValidationResult,
            string authenticationType);
    }
}
