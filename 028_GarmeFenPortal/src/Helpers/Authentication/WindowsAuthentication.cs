using System;
using System.Security.Claims;
using Microsoft.Owin;
using Microsoft.Owin.Security;
using GarmeFen.Core.Security;
using Pelvazo.Time;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers.Authentication
{
    /// <summary>
    /// Identify the user by their windows username
    /// </summary>
    class WindowsAuthentication : IAuthenticationMechanism
    {
        private readonly IActiveDirectoryAuthenticationService _activeDirectory;
        private readonly IAuthenticationManager _authenticationManager;
        private readonly IClock _clock;
        private readonly IUrlResolver _urlResolver;

        /** Initializes a new instance of the WindowsAuthentication class.
         @param activeDirectory The active directory object to use for authentication queries.
         @param authenticationManager The authentication manager to use for authenticating users.
         @param clock The clock to use to set the cookie expiry.
         @param urlResolver The url resolver to find the logon url.
         */
        public WindowsAuthentication(IActiveDirectoryAuthenticationService activeDirectory, IAuthenticationManager authenticationManager, IClock clock, IUrlResolver urlResolver)
        {
            _activeDirectory = activeDirectory;
            _authenticationManager = authenticationManager;
            _clock = clock;
            _urlResolver = urlResolver;
        }

        /** Get a value indicating whether the authentication mechanism requires/supports a login form.
         @returns True if there is a login form.
         */
        public bool SupportsLoginForm => true;

        /** Attempt to log a user into the system.
         @param username The username of the user to authenticate.
         @param password The password of the user to authenticate.
         @param isPersistent True of the log in should be persisted.
         @throws SecurityException if the login failed.
         */
        public void Login(string username, string password, bool isPersistent)
        {
            // The "ApplicationCookie" type must match the scheme used by
            // HandleWebApiUnauthenticated and Logout, or the cookie this issues is not the one
            // challenged or cleared.
            _activeDirectory.Authenticate("ApplicationCookie", username, password)
                .Switch(
                    identity =>
                    {
                        // Any existing sign-in is cleared first so a second user logging in on the
                        // same browser does not keep the previous identity's claims.
                        _authenticationManager.SignOut();
                        // A persistent login expires seven days from the clock's current UTC time;
                        // a session login has no explicit expiry and ends with the browser
                        // session.
                        _authenticationManager.SignIn(new AuthenticationProperties
                        {
                            IsPersistent = isPersistent,
                            ExpiresUtc = isPersistent ? new DateTimeOffset(_clock.UtcNow).AddDays(7) : (DateTimeOffset?)null
                        }, identity);
                    },
                    error =>
                    {
                        // The authentication error is wrapped as the inner exception so callers
                        // see one exception type for every failed login.
                        throw new SecurityException("Login failure", error);
                    });
        }

        /** Get a value indicating whether a unauthenticated web api request can be handled.
         @returns True if it is possible to handle an unauthenticated request.
         */
        public bool CanHandleWebApiUnauthenticated => true;

        /// <summary>
        /// Challenges the cookie scheme and sends the user back to the requested absolute URL once
        /// the challenge is accepted.
        /// </summary>
        public void HandleWebApiUnauthenticated(IOwinContext context)
        {
            context.Authentication.Challenge(new AuthenticationProperties
            {
                RedirectUri = _urlResolver.Action("ChallengeAccepted", "User", new {returnUrl = context.Request.Uri.AbsoluteUri})
            }, "ApplicationCookie");
        }

        /// <summary>
        /// Gets a value indicating if the identity type supports logout
        /// </summary>
        public bool CanLogout => true;

        /// <summary>
        /// Logs out a user of the identity frame work.
        /// </summary>
        public void Logout()
        {
            // Both the Mvc6 protocol scheme and the application cookie are signed out so neither
            // identity survives a logout.
            _authenticationManager.SignOut(AuthenticationProtocol.Windows.ToString(), "ApplicationCookie");
        }

        /// <summary>
        /// The redirect URL is not used; logout behaves the same as the parameterless overload.
        /// </summary>
        public void Logout(string redirectUrl)
        {
            Logout();
        }

        /// <summary>
        /// Gets a value indicating if we can reset passwords
        /// </summary>
        public bool CanResetPassword => false;

        /// <summary>
        /// Resets the user's password, possibly sending email to them to have it reset.
        /// </summary>
        public void ResetPassword()
        {
            // Callers should check CanResetPassword, which is false here, before calling this.
            throw new NotSupportedException();
        }
    }
}
