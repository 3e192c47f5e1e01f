namespace GarmeFen.Portal.Owin.Authentication
{
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using global::Owin;
    using Microsoft.IdentityModel.Protocols.WsFederation;
    using Microsoft.IdentityModel.Tokens;
    using Microsoft.Owin;
    using Microsoft.Owin.Security.Notifications;
    using Microsoft.Owin.Security.WsFederation;
    using Autofac.AttributeExtensions;
    using GarmeFen.Core.Security;

    /// <summary>
    /// Builds WS-Federation middleware whose tickets go to the application cookie, with claim
    /// checks run once the token has been validated.
    /// </summary>
    [SingleInstance(As = [typeof(IAuthenticationMiddlewareFactory)])]
    public class WsFederationMiddlewareFactory : IAuthenticationMiddlewareFactory
    {
        private readonly ISecurityConfiguration _securityConfiguration;

        private readonly IClaimsValidator _claimsValidator;

        public WsFederationMiddlewareFactory(ISecurityConfiguration securityConfiguration, IClaimsValidator claimsValidator)
        {
            this._securityConfiguration = securityConfiguration;
            _claimsValidator = claimsValidator;
        }

        /// <summary>
        /// Identifies the type of authentication the middleware will perform
        /// </summary>
        public AuthenticationProtocol Protocol => AuthenticationProtocol.WSFederation;

        /// <summary>
        /// Wraps the provided OWIN middleware with the client's authentication middleware 
        /// </summary>
        /// <param name="app">
        /// The <see cref="IAppBuilder"/> the middleware is being attached to. This should provide
        /// the ability to better understand the environment, such as the Azure AD tenant for an
        /// Open ID Connect implementation
        /// </param>
        /// <param name="next">
        /// The OWIN middleware that is about to be executed; this might be the "real" middleware
        /// constructed by the container, or it might be other registered authentication middlewares
        /// </param>
        public OwinMiddleware Create(IAppBuilder app, OwinMiddleware next) => new WsFederationAuthenticationMiddleware(next, app, this.CreateOptions());

        /// <summary>
        /// New options are built for each Create call, so the configured metadata address and realm
        /// are read at that time.
        /// </summary>
        private WsFederationAuthenticationOptions CreateOptions()
        {
            var opts = new WsFederationAuthenticationOptions
            {
                MetadataAddress = this._securityConfiguration.WSFederationAuthenticationProvider,
                Wtrealm = this._securityConfiguration.WSFederationWTRealm,
                AuthenticationType = IdentityStartup.AuthenticationType, // Must match cookie type
                TokenValidationParameters = new TokenValidationParameters { ValidateAudience = !string.IsNullOrEmpty(this._securityConfiguration.WSFederationWTRealm), ValidAudiences = RealmAudiences(this._securityConfiguration.WSFederationWTRealm) },
                UseTokenLifetime = false, // If you want to re-evaluate your rights (see ValidateClaim()), then ignore the SAML token lifetime settings
                Notifications = new WsFederationAuthenticationNotifications { SecurityTokenValidated = this.ValidateClaim, RedirectToIdentityProvider = AvoidSignOutLoop }
            };

            return opts;
        }

        /// <summary>
        /// The audiences a token issued for this realm carries: the realm as configured, with or
        /// without its trailing slash, or the "spn:" form Azure AD gives when the realm is the
        /// application id. A token issued for another relying party carries none of them.
        /// </summary>
        private static IEnumerable<string> RealmAudiences(string realm)
        {
            if (string.IsNullOrEmpty(realm))
            {
                return new string[0];
            }

            var bareRealm = realm.TrimEnd('/');
            return new[] { realm, bareRealm, bareRealm + "/", "spn:" + realm };
        }

        /// <summary>
        /// Rejects the sign-in when the name claim is missing and, when needed, copies the name
        /// value into the unique identifier claim.
        /// </summary>
        private Task ValidateClaim(SecurityTokenValidatedNotification<WsFederationMessage, WsFederationAuthenticationOptions> notification)
        {
            this._claimsValidator.ValidateClaims(
                notification.OwinContext,
                notification.AuthenticationTicket.Identity,
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name",
                "http://schemas.vendor.example/2018/6/security/UniqueIdentifier");

            return Task.CompletedTask;
        }

        /// <summary>
        /// Only sign-in requests get a reply URL; a sign-out request keeps whatever reply URL it
        /// already has.
        /// </summary>
        private static Task AvoidSignOutLoop(RedirectToIdentityProviderNotification<WsFederationMessage, WsFederationAuthenticationOptions> notification)
        {
            // Every request other than a sign-out replies back to the URL that was requested.
            if (notification.ProtocolMessage.Wa != "wsignout1.0")
            {
                // Sends the user back to the exact URL they asked for once they have signed in at
                // the identity provider.
                notification.ProtocolMessage.Wreply = notification.Request.Uri.OriginalString;
            }

            return Task.CompletedTask;
        }
    }
}
