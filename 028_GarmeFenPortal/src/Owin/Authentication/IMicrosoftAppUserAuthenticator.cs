/*
 * Validates tokens from Microsoft app clients and turns them into OWIN authentication tickets. SSO
 * and popup tokens first yield a TokenValidationResult, which
 * AuthenticationTicketFromTokenValidationResult converts into a ticket given the token type;
 * support and demo tokens map straight to tickets.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface IMicrosoftAppUserAuthenticator
    {
        Task<TokenValidationResult> ValidateEntraIdSsoToken(string token);
        /// <summary>
        /// Only the popup check is synchronous, and it names the requesting application with a
        /// string rather than the MicrosoftApplication enum.
        /// </summary>
        TokenValidationResult ValidateMicrosoftAppPopupToken(string token, string requestingApplication);
        AuthenticationTicket ValidateSupportToken(string token);
        AuthenticationTicket ValidateDemoToken(string token);

        Task<AuthenticationTicket> AuthenticationTicketFromTokenValidationResult(
            TokenValidationResult tokenValidationResult,
            MicrosoftAppTokenType tokenType,
            CancellationToken cancellationToken);
    }

    /// <summary>
    /// Values follow declaration order from 0, so SSOToken is the default value.
    /// </summary>
    public enum MicrosoftAppTokenType { SSOToken, PopupAuthResponse, Support, Demo }

    public enum MicrosoftApplication { ExcelAddIn, TeamsTab }
}
