/*
 * Claims-based authentication mechanism that works through OWIN's authentication manager. It
 * offers no login form and no password reset, rejects unauthenticated web API calls by throwing,
 * and on logout signs out of both the protocol's authentication type and the cookie. Most members
 * are virtual, so a derived type can change web API handling, logout and password reset.
 */
using System;
using GarmeFen.Core.Security;
using Microsoft.Owin;
using InvalidOperationException = System.InvalidOperationException;
using Microsoft.Owin.Security;
using Microsoft.Owin.Security.Cookies;

namespace GarmeFen.Portal.Helpers.Authentication
{
    internal class ClaimsAuthentication : IAuthenticationMechanism
    {
        protected readonly ISecurityConfiguration SecurityConfiguration;
        protected readonly IAuthenticationManager AuthenticationManager;

        public ClaimsAuthentication(ISecurityConfiguration securityConfiguration, IAuthenticationManager authenticationManager)
        {
            SecurityConfiguration = securityConfiguration;
            AuthenticationManager = authenticationManager;
        }

        /// <summary>
        /// False because Login below is not supported and throws.
        /// </summary>
        public bool SupportsLoginForm => false;

        public void Login(string username, string password, bool isPersistent)
        {
            throw new NotImplementedException();
        }

        public virtual bool CanHandleWebApiUnauthenticated => false;

        public virtual void HandleWebApiUnauthenticated(IOwinContext context)
        {
            throw new NotAuthenticatedException();
        }

        public bool CanLogout => true;
        
        public virtual void Logout()
        {
            // The protocol enum's name, for example "OpenIdConnect", is used as an authentication
            // type to sign out of, together with the cookie type, so both types are signed out in
            // one call.
            AuthenticationManager.SignOut(SecurityConfiguration.AuthenticationProtocol.ToString(), CookieAuthenticationDefaults.AuthenticationType);
        }

        public virtual void Logout(string redirectUrl)
        {
            var authenticationProperties = new AuthenticationProperties
            {
                RedirectUri = redirectUrl
            };
            // Signs out of the same two authentication types as Logout(), with the redirect
            // address carried in the properties of the sign-out.
            AuthenticationManager.SignOut(authenticationProperties, SecurityConfiguration.AuthenticationProtocol.ToString(), CookieAuthenticationDefaults.AuthenticationType);
        }

        public virtual bool CanResetPassword => false;
        
        public virtual void ResetPassword()
        {
            throw new System.NotImplementedException();
        }
    }

    internal class NotAuthenticatedException : System.Web.HttpException
    {
        /// <summary>
        /// The exception carries HTTP status 403 Forbidden.
        /// </summary>
        public NotAuthenticatedException() : base((int)System.Net.HttpStatusCode.Forbidden, "Authentication failed")
        {
        }
    }
}
