// Stand-in for Microsoft.AspNet.Identity's DefaultAuthenticationTypes: the authentication type names the portal's cookies use.
namespace Microsoft.AspNet.Identity
{
    public static class DefaultAuthenticationTypes
    {
        /// <summary>The application's sign-in cookie (the portal's IdentityStartup.AuthenticationType).</summary>
        public const string ApplicationCookie = "ApplicationCookie";
    }
}
