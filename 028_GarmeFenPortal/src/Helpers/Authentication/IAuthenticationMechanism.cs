/*
 * Authentication mechanism in which each action sits beside a capability flag. The actions are
 * form login, handling unauthenticated Web API calls through an OWIN context, logout with or
 * without a redirect URL, and password reset.
 */
using Microsoft.Owin;

namespace GarmeFen.Portal.Helpers.Authentication
{
    public interface IAuthenticationMechanism
    {
        bool SupportsLoginForm { get; }
        void Login(string username, string password, bool isPersistent);

        bool CanHandleWebApiUnauthenticated { get; }
        void HandleWebApiUnauthenticated(IOwinContext context);

        bool CanLogout { get; }
        void Logout();
        void Logout(string redirectUrl);

        bool CanResetPassword { get; }
        void ResetPassword();
    }
}
