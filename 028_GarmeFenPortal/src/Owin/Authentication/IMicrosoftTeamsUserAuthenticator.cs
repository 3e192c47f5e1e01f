/*
 * Contract for validating Entra ID SSO or popup bearer tokens and turning a successful validation
 * result into an authentication ticket of a given type.
 */
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;

namespace GarmeFen.Portal.Owin.Authentication;

public interface IMicrosoftTeamsUserAuthenticator
{
	Task<TokenValidationResult> ValidateEntraIdSsoToken(string token);
	Task<TokenValidationResult> ValidateTeamsPopupToken(string token);
	Task<AuthenticationTicket?> AuthenticationTicketFromTokenValidationResult(TokenValidationResult tokenValidationResult, string authenticationType);
}
