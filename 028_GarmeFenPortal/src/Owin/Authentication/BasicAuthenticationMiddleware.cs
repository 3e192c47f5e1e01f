/*
 * Implements HTTP Basic authentication for API users as OWIN middleware under the authentication
 * type basic. The handler parses the Authorization header, decodes the base64 credentials, splits
 * them into username and password, and hands them to the API user authenticator; a resulting
 * ticket is signed in on the request. Any malformed or missing piece yields a null ticket, so the
 * request continues unauthenticated rather than failing.
 */
using System;
using System.Linq;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Infrastructure;
using Pelvazo.Text;

namespace GarmeFen.Portal.Owin.Authentication
{
    public class BasicAuthenticationOptions : AuthenticationOptions
    {
        public BasicAuthenticationOptions(IApiUserAuthenticator userAuthenticator) : base("basic")
        {
            UserAuthenticator = userAuthenticator;
        }

        public IApiUserAuthenticator UserAuthenticator { get; }
    }

    public class BasicAuthenticationMiddleware : AuthenticationMiddleware<BasicAuthenticationOptions>
    {
        public BasicAuthenticationMiddleware(OwinMiddleware next, BasicAuthenticationOptions options) : base(next,
            options)
        {
        }

        protected override AuthenticationHandler<BasicAuthenticationOptions> CreateHandler()
        {
            // A new handler is created for each request and carries the authenticator from the
            // options.
            return new BasicAuthenticationHandler(Options.UserAuthenticator);
        }

        private class BasicAuthenticationHandler : AuthenticationHandler<BasicAuthenticationOptions>
        {
            private readonly IApiUserAuthenticator _apiUserAuthenticator;

            public BasicAuthenticationHandler(IApiUserAuthenticator apiUserAuthenticator)
            {
                _apiUserAuthenticator = apiUserAuthenticator;
            }

            public override async Task<bool> InvokeAsync()
            {
                var ticket = await AuthenticateAsync();

                if (ticket?.Identity != null)
                {
                    Context.Authentication.SignIn(ticket.Properties, ticket.Identity);
                }

                // Returning false lets the request continue down the pipeline after sign-in; this
                // handler never ends the request itself.
                return false;
            }

            protected override Task<AuthenticationTicket> AuthenticateCoreAsync()
            {
                // A header that is missing or does not parse gives a null ticket, as do a scheme
                // other than basic and an absent parameter.
                if (!AuthenticationHeaderValue.TryParse(Context.Request.Headers["Authorization"],
                    out var requestAuth))
                {
                    return Ticket(null);
                }

                if (!requestAuth.Scheme.Equals("basic", StringComparison.OrdinalIgnoreCase))
                {
                    return Ticket(null);
                }

                if (requestAuth.Parameter == null)
                {
                    return Ticket(null);
                }

                var credentials = GetCredentialBytes(requestAuth);
                if (credentials == null)
                {
                    return Ticket(null);
                }

                // Only the first colon separates the fields. For alice:pa:ss the split gives three
                // parts: the username is alice and the remaining parts are rejoined as pa:ss. Text
                // with no colon gives one part and is rejected.
                var credentialList = Encoding.UTF8.GetString(credentials).Split(':');
                if (credentialList.Length < 2)
                {
                    return Ticket(null);
                }

                var ticket = _apiUserAuthenticator.Authenticate(credentialList[0],
                    credentialList.Skip(1).Join(":"));
                return Ticket(ticket);
            }

            /// <summary>
            /// Invalid base64 returns null instead of letting FormatException escape the handler.
            /// </summary>
            private static byte[] GetCredentialBytes(AuthenticationHeaderValue authHeader)
            {
                try
                {
                    var credentials = Convert.FromBase64String(authHeader.Parameter);
                    return credentials;
                }
                catch (FormatException)
                {
                    return null;
                }
            }

            private static Task<AuthenticationTicket> Ticket(AuthenticationTicket authenticationTicket)
            {
                return Task.FromResult(authenticationTicket);
            }
        }
    }
}
