// Stand-in for Microsoft.AspNet.Identity's IIdentity extensions: the user name and user id claims of an identity.
using System.Security.Claims;
using System.Security.Principal;

namespace Microsoft.AspNet.Identity
{
    public static class IdentityExtensions
    {
        /// <summary>The identity's name claim (the identity's own name when it is no claims identity).</summary>
        public static string GetUserName(this IIdentity identity) =>
            identity is ClaimsIdentity claims ? claims.FindFirst(claims.NameClaimType)?.Value : identity?.Name;

        /// <summary>The identity's name-identifier claim; null when it has none.</summary>
        public static string GetUserId(this IIdentity identity) =>
            (identity as ClaimsIdentity)?.FindFirst(ClaimTypes.NameIdentifier)?.Value;
    }
}
