using System.IO;
using System.Security.Principal;
using System.Web;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Http
{
    /// <summary>
    /// A request context outside any real request (background work, publications), whose user is
    /// the given one: the identity the portal's identity provider reads from it resolves to that
    /// user (the built-in users by their own identities).
    /// </summary>
    public static class FakeHttpContext
    {
        public static HttpContext CreateFakeHttpContext(User user)
        {
            var context = new HttpContext(new HttpRequest(string.Empty, "http://localhost/", string.Empty),
                new HttpResponse(new StringWriter()));
            context.User = new GenericPrincipal(IdentityOf(user), new string[0]);
            return context;
        }

        private static IIdentity IdentityOf(User user)
        {
            if (user.IsSystem) return InternalUsers.SystemUserIdentity;
            if (user.IsGuest) return InternalUsers.GuestUserIdentity;
            if (user.IsAnonymous) return InternalUsers.AnonymousUserIdentity;
            if (user.IsSupport) return InternalUsers.SupportUserIdentity;
            return new GenericIdentity(user.UserId ?? user.Name ?? string.Empty, "Fake");
        }
    }
}
