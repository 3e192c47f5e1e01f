/*
 * Holds shared identity and User instances for the System, Anonymous, Guest and Support accounts,
 * and recognizes the Support user from a claims-based identity by matching
 * SupportUserIdentityClaims.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Security.Claims;
using System.Security.Principal;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// A collection of known internal user info and identity constants.
    /// </summary>
    public static class InternalUsers
    {
        private const string SystemUserName = "System";
        public static readonly InternalUserIdentity SystemUserIdentity = 
            new InternalUserIdentity(SystemUserName);
        public static readonly User SystemUser = 
            new User(SystemUserName, SystemUserName, SystemUserName, new SystemUserId());

        private const string AnonymousUserName = "(Anonymous)";
        public static readonly InternalUserIdentity AnonymousUserIdentity =
            new InternalUserIdentity(AnonymousUserName);

        /// <summary>
        /// Unlike the other users, Anonymous uses a plain InternalUserId with its own literal Guid
        /// rather than a dedicated subclass.
        /// </summary>
        public static readonly User AnonymousUser =
            new User(AnonymousUserName, AnonymousUserName, AnonymousUserName, new InternalUserId(new Guid("B011170A-DC6A-4A98-885F-DA65D5FF8534")));

        private const string GuestUserName = "Internal.GuestUser";
        public static readonly InternalUserIdentity GuestUserIdentity =
            new InternalUserIdentity(GuestUserName);

        /// <summary>
        /// The first argument comes from the SecurityText resource instead of the fixed
        /// GuestUserName.
        /// </summary>
        public static readonly User GuestUser =
            new User(SecurityText.Guest, GuestUserName, GuestUserName, new GuestId());

        /// <summary>
        /// SupportUserName is a const, so referencing it before its declaration works; a static
        /// readonly field used here would still be null when this array is built.
        /// </summary>
        public static readonly IEnumerable<Claim> SupportUserIdentityClaims = new[]
        {
            new Claim(ClaimTypes.Name, SupportUserName, ClaimValueTypes.String, "https://www.garmefen.com"),
            new Claim("http://schemas.garmefen.com/2018/6/security/UniqueIdentifier", new SupportId().Id.ToString()),
            new Claim("http://schemas.garmefen.com/2018/2/security/IsSupportUser", "true", ClaimValueTypes.Boolean)
        };

        private const string SupportUserName = "Support";
        public static readonly InternalUserIdentity SupportUserIdentity =
            new InternalUserIdentity(SupportUserName);
        public static readonly User SupportUser =
            new User(SupportUserName, SupportUserName, SupportUserName, new SupportId());

        /// <summary>
        /// Determines if the specified
        /// <paramref name="identity"/> represents the Pelvazo Support user.
        /// </summary>
        /// <param name="identity">The identity to compare.</param>
        /// <returns>
        /// <c>true</c> if the identity is the Pelvazo Support user;
        /// <c>false</c> otherwise.
        /// </returns>
        public static bool IsSupportIdentity(IIdentity identity)
        {
            // Non-claims identities, including SupportUserIdentity, which is an
            // InternalUserIdentity, are never recognized.
            var claimsIdentity = identity as ClaimsIdentity;
            if (claimsIdentity == null)
                return false;

            // Every listed claim must appear with matching type and value, ignoring case, while
            // issuer, value type and extra claims do not matter; a name of "support" with the
            // SupportId Guid and IsSupportUser "TRUE" passes, but lacking IsSupportUser fails.
            return SupportUserIdentityClaims.All(claim =>
                claimsIdentity.HasClaim(claimed =>
                    claimed != null &&
                    string.Equals(claimed.Type, claim.Type, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(claimed.Value, claim.Value, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
