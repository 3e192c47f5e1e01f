/*
 * Derives keys and display ids from identities: a cache key that prefers the claims object id, a
 * display name that falls back to email, and a user id chosen by authentication protocol.
 */
using System.Security.Principal;
using System.Security.Claims;

using Pelvazo.Security;

using JetBrains.Annotations;

using GarmeFen.Licensing;

using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
   public static class IdentityExtensions
   {
      const string UniqueIdentifierClaimType = "http://schemas.garmefen.com/2018/6/security/UniqueIdentifier";

      [CanBeNull]
      public static string CacheKey([CanBeNull] this IIdentity identity)
      {
         if (identity == null) return null;
         
         var claimsIdentity = identity as ClaimsIdentity;

         if (claimsIdentity == null)
         {
            // A non-claims identity keys on its name plus its authentication type, for example
            // "user1:Negotiate".
            return identity.Name + ":" + identity.AuthenticationType;
         }

         // NullIfEmpty turns an empty object id into null, so the ?? falls through to the
         // composite key.
         return claimsIdentity.ObjectId().NullIfEmpty()
                ?? CacheKeyForClaimsIdentityWithNoObjectId(claimsIdentity);
      }

      [NotNull]
      static string CacheKeyForClaimsIdentityWithNoObjectId([NotNull] ClaimsIdentity claimsIdentity)
      {
         // best guess
         return claimsIdentity.Name + ":" + claimsIdentity.GetUserClaim(UniqueIdentifierClaimType).Value + ":" + claimsIdentity.OriginalIssuer();
      }

      [CanBeNull, Pure]
      public static string DisplayId([CanBeNull] this IIdentity identity)
      {
         // A non-null Name wins even when it is empty. Email is tried only when Name is null.
         return identity?.Name ?? (identity as ClaimsIdentity)?.Email();
      }

      [CanBeNull, Pure]
      public static string GetUserIdForMicrosoftApp([NotNull] this IIdentity identity, AuthenticationProtocol authenticationProtocol)
      {
         // Windows uses the account name. Other protocols use the claims object id, or an empty
         // string when the identity is not a ClaimsIdentity.
         return authenticationProtocol == AuthenticationProtocol.Windows
                             ? identity.Name
                             : identity is ClaimsIdentity ? ((ClaimsIdentity)identity).ObjectId() : "";
      }
   }
}
