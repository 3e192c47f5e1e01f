/*
 * Authenticates requests on the Microsoft app path from a bearer token plus "Application" and
 * "TokenType" headers, and signs the resulting identity in. The outer middleware decides on each
 * request whether to run authentication at all. When it does, it wraps Next in a new Katana
 * authentication middleware built from the shared options. That middleware's handler picks a
 * validator on the authenticator by token type and turns the result into a ticket. The options
 * carry the authenticator and logger the handler reads, and fix the authentication type passed to
 * the base class.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security.Infrastructure;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;
using SerilogTracing;
using Microsoft.IdentityModel.Tokens;
using Microsoft.Owin.Security;
using System.Net;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class ConditionalMicrosoftAppAuthenticationMiddleware : OwinMiddleware
    {
        private readonly MicrosoftAppSsoAuthenticationOptions _options;
        private readonly IOwinPaths _owinPaths;

        public ConditionalMicrosoftAppAuthenticationMiddleware(
            OwinMiddleware next,
            MicrosoftAppSsoAuthenticationOptions options,
            IOwinPaths owinPaths) : base(next)
        {
            _options = options;
            _owinPaths = owinPaths;
        }

        public override Task Invoke(IOwinContext context)
        {
            // The path test and the feature switch are both read on every request; if either
            // fails, authentication is skipped entirely and the request goes on unauthenticated.
            if (!_owinPaths.IsMicrosoftAppAuthentication(context) || !CoreSwitch.MicrosoftAppAuthentication.Enabled)
                return Next.Invoke(context);

            // A new authentication middleware is built for each matching request, reusing the
            // shared options, so it holds no state between requests.
            return new MicrosoftAppAuthenticationMiddleware(Next, _options).Invoke(context);
        }
    }

    internal class MicrosoftAppAuthenticationMiddleware : AuthenticationMiddleware<MicrosoftAppSsoAuthenticationOptions>
    {
        public MicrosoftAppAuthenticationMiddleware(OwinMiddleware next, MicrosoftAppSsoAuthenticationOptions options) : base(next, options) { }

        /// <summary>
        /// The Katana base class calls this to obtain the handler that runs the authentication for
        /// the request.
        /// </summary>
        protected override AuthenticationHandler<MicrosoftAppSsoAuthenticationOptions> CreateHandler() => new MicrosoftAppSsoAuthenticationHandler(Options);
    }

    internal class MicrosoftAppSsoAuthenticationHandler : AuthenticationHandler<MicrosoftAppSsoAuthenticationOptions>
    {
        private readonly IMicrosoftAppUserAuthenticator _userAuthenticator;
        private readonly Serilog.ILogger _logger;

        public MicrosoftAppSsoAuthenticationHandler(MicrosoftAppSsoAuthenticationOptions options)
        {
            // The handler takes its collaborators from the options rather than from the container,
            // so the options instance must carry a usable authenticator and logger.
            _userAuthenticator = options.UserAuthenticator;
            _logger = options.Logger;
        }

        public override async Task<bool> InvokeAsync()
        {
            // The base AuthenticateAsync calls AuthenticateCoreAsync below, so this runs the whole
            // header and token check.
            var ticket = await AuthenticateAsync().ConfigureAwait(false);
            // A null ticket, or one without an identity, leaves the request anonymous rather than
            // rejecting it.
            if (ticket?.Identity != null)
                Context.Authentication.SignIn(ticket.Properties, ticket.Identity);

            // Returning false tells Katana the request was not handled here, so the next
            // middleware always runs, signed in or not.
            return false;
        }

        protected override async Task<AuthenticationTicket?> AuthenticateCoreAsync()
            => await TicketFromBearerToken().ConfigureAwait(false);

        private async Task<AuthenticationTicket?> TicketFromBearerToken()
        {
            var authForRequest = Context.Request.Headers["Authorization"];
            var applicationHeader = Context.Request.Headers["Application"];
            // The parsed value is discarded; only validity matters. Enum.TryParse also accepts
            // numeric text, so "7" counts as a valid application even if no member has that value.
            var isApplication = !string.IsNullOrEmpty(applicationHeader) && Enum.TryParse(applicationHeader, out MicrosoftApplication _);
            // A missing header gives null, which TryParse rejects, so an absent TokenType fails
            // the check below.
            var isTokenType = Enum.TryParse(Context.Request.Headers["TokenType"], out MicrosoftAppTokenType tokenType);

            // Any one of the four failures gives a single generic warning and a null ticket. The
            // prefix test is case-sensitive and needs exactly one space after "Bearer".
            if (authForRequest is not {} || !authForRequest.StartsWith("Bearer ") || !isApplication || !isTokenType)
            {
                _logger.Warning("No bearer token found, requesting application was invalid, or invalid token type for microsoft app authentication");
                return null;
            }

            using var activity = _logger.StartActivity(Serilog.Events.LogEventLevel.Debug, "Authenticating user from Microsoft App auth token");
            try
            {
                // Replace removes every occurrence of "Bearer ", not only the leading one.
                var headerAccessToken = authForRequest.Replace("Bearer ", "");
                // SSO and popup tokens become a validation result that is then turned into a
                // ticket. Support and demo validators return a ticket directly. Only popup
                // validation also receives the raw Application header.
                return tokenType switch
                {
                    MicrosoftAppTokenType.SSOToken =>
                        await AuthenticationTicket(await _userAuthenticator.ValidateEntraIdSsoToken(headerAccessToken).ConfigureAwait(false), tokenType).ConfigureAwait(false),
                    MicrosoftAppTokenType.PopupAuthResponse =>
                        await AuthenticationTicket(_userAuthenticator.ValidateMicrosoftAppPopupToken(headerAccessToken, applicationHeader), tokenType).ConfigureAwait(false),
                    MicrosoftAppTokenType.Support => _userAuthenticator.ValidateSupportToken(headerAccessToken),
                    MicrosoftAppTokenType.Demo => _userAuthenticator.ValidateDemoToken(headerAccessToken),
                    _ => throw new ArgumentOutOfRangeException("TokenType", tokenType, "Unknown token type")
                };
            }
            catch (Exception e)
            {
                // Every exception, including the unknown-token-type throw above, is recorded on
                // the activity at Warning. Control then falls through to return null, so a bad
                // token leaves the request unauthenticated instead of failing it.
                activity.Complete(Serilog.Events.LogEventLevel.Warning, e);
            }
            return null;
        }

        private Task<AuthenticationTicket> AuthenticationTicket(TokenValidationResult tokenValidationResult,
                                                                MicrosoftAppTokenType tokenType)
        {
            _logger.Debug("Getting authentication ticket from successfully validated token");
            // Passing Request.CallCancelled lets ticket creation stop when the client abandons the
            // request.
            return _userAuthenticator.AuthenticationTicketFromTokenValidationResult(tokenValidationResult, tokenType, Request.CallCancelled);
        }
    }

    public class MicrosoftAppSsoAuthenticationOptions : AuthenticationOptions
    {
        public IMicrosoftAppUserAuthenticator UserAuthenticator { get; }
        public Serilog.ILogger Logger { get; }

        /// <summary>
        /// The string given to the base constructor becomes the authentication type of this
        /// middleware and of the tickets it signs in.
        /// </summary>
        public MicrosoftAppSsoAuthenticationOptions(IMicrosoftAppUserAuthenticator userAuthenticator, Serilog.ILogger logger) : base("AuthenticationTypes.Federation")
        {
            UserAuthenticator = userAuthenticator;
            Logger = logger;
        }
    }
}
