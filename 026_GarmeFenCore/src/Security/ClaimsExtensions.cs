/*
 * Reads user details from a ClaimsIdentity by trying several claim types in turn, falling back
 * from one to the next. It also checks a ClaimsId's original issuer and builds a GenericIdentity
 * from a ClaimsId. GetUserClaim underlies every lookup: a missing claim comes back as an
 * empty-valued claim, so callers can read .Value and chain NullIfEmpty fallbacks.
 * AsGenericIdentityFor marks its result with the "minimal" claim, which IsMinimalIdentity later
 * detects.
 */
using System;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Claims;
using System.Security.Principal;
using Serilog;
using Pelvazo.Collections;
using Pelvazo.Text;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Provides extensions for ClaimsIdentity and Claim objects.
    /// </summary>
    public static class ClaimsExtensions
    {
        public const string ObjectIdentifierClaimType = "http://schemas.microsoft.com/identity/claims/objectidentifier";

        // OAuth2 v1.0. B2C Preview still supports this, but is deprecated
        internal const string EmailClaimType = "email";

        // OAuth2 v2.0.
        internal const string EmailsClaimType = "emails";
        public const string NameClaimType = "name";
        public const string GivenNameClaim = "given_name";
        public const string FamilyNameClaim = "family_name";

        public const string PreferredUserNameClaimType = "preferred_username";
        public const string UniqueName = "unique_name";
        internal const string MinimalClaimType = "minimal";

        public static string Email(this ClaimsIdentity id)
        {
            // Tries the standard emailaddress claim, then "email", then the first comma-separated
            // entry of "emails". Each empty value passes to the next source through NullIfEmpty.
            return GetUserClaim(id, "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/emailaddress").Value.NullIfEmpty() ??
                   GetUserClaim(id, EmailClaimType).Value.NullIfEmpty() ??
                   GetUserClaim(id, EmailsClaimType).Value.Split(",").FirstOrDefault();
        }

        public static string UserName(this ClaimsIdentity id)
        {
            // Falls back to preferred_username when the custom username claim is absent or empty;
            // that last value may itself be empty.
            return
                GetUserClaim(id, "http://schemas.garmefen.com/2019/7/security/Username").Value.NullIfEmpty() ??
                GetUserClaim(id, PreferredUserNameClaimType).Value;
        }

        public static string DisplayName(this ClaimsIdentity id)
        {
            // A name equal to the placeholder for an unknown B2C user is treated as missing.
            var name = GetUserClaim(id, NameClaimType).Value;
            if (name.IsNotEmptyOrWhiteSpace() && (name != AzureAdB2CDirectoryAccess.UnknownName))
            {
                return name;
            }

            // When both parts are empty this is a single space, which falls through to id.Name.
            // With only a given name "Ann" the result is "Ann " with a trailing space.
            var nameViaGivenAndFamily = $"{GivenName(id)} {FamilyName(id)}";
            if (nameViaGivenAndFamily.IsNotEmptyOrWhiteSpace())
            {
                return nameViaGivenAndFamily;
            }
            
            return id.Name;   // default to returning the name.
        }

        private static string GivenName(this ClaimsIdentity id)
        {
            return GetUserClaim(id, GivenNameClaim).Value.NullIfEmpty() ??
                   GetUserClaim(id, "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/givenname").Value;
        }

        private static string FamilyName(this ClaimsIdentity id)
        {
            return GetUserClaim(id, FamilyNameClaim).Value.NullIfEmpty() ??
                   GetUserClaim(id, "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/surname").Value;
        }

        public static string ObjectId(this ClaimsIdentity id)
        {
            // GetUserClaim never returns null, so a missing claim yields an empty string rather
            // than null.
            return GetUserClaim(id, ObjectIdentifierClaimType)?.Value;
        }

        public static Claim GetUserClaim(this ClaimsIdentity claimsIdentity, string claimType)
        {
            // The fallback claim gets the default issuer from the Claim constructor. Callers that
            // read Issuer or OriginalIssuer on a missing claim therefore see that default value.
            return claimsIdentity.Claims.SingleOrDefaultIfMore(c => c.Type == claimType) ??
                   new Claim(claimType, string.Empty);
        }

        public static bool GroupOrRoleClaimType(this Claim claim)
        {
            // Matches the group claim type or the role URI without regard to case;
            // AsGenericIdentityFor writes groups under that same role URI.
            return claim.Type.Equals(ClaimsId.GroupClaimType, StringComparison.OrdinalIgnoreCase) ||
                   claim.Type.Equals("http://schemas.microsoft.com/ws/2008/06/identity/claims/role",
                       StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsOriginalIssuerValid(this ClaimsId claimsId)
        {
            try
            {
                // Throws only for "LOCAL AUTHORITY", compared without regard to case. A null
                // issuer counts as valid.
                EnsureOriginalIssuerIsValid(claimsId.OriginalIssuer);
                return true;
            }
            catch (InvalidOriginalIssuerException invalidOriginalIssuerException)
            {
                Log.Warning(invalidOriginalIssuerException, "Invalid ClaimsId {ClaimsId} found", claimsId);
                return false;
            }
        }

        public static bool IsMinimalIdentity(this ClaimsIdentity claimsIdentity)
        {
            // Matches only the empty-valued "minimal" claim that MinimalClaim creates.
            return claimsIdentity.HasClaim(MinimalClaimType, String.Empty);
        }

        public static string OriginalIssuer(this ClaimsIdentity claimsIdentity)
        {
            // With no name claim, the placeholder from GetUserClaim reports the default "LOCAL
            // AUTHORITY", which EnsureOriginalIssuerIsValid rejects.
            return claimsIdentity.GetUserClaim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name").OriginalIssuer;
        }

        private static void EnsureOriginalIssuerIsValid(string originalIssuer)
        {
            if (originalIssuer?.Equals("LOCAL AUTHORITY", StringComparison.OrdinalIgnoreCase) == true)
            {
                throw new InvalidOriginalIssuerException(originalIssuer);
            }
        }

        public static GenericIdentity AsGenericIdentityFor(this ClaimsId claimsId)
        {
            // The GenericIdentity constructor adds a name claim with the default issuer. It is
            // removed so the replacement can carry claimsId.OriginalIssuer, keeping the issuer
            // check meaningful for this identity.
            GenericIdentity identity = new GenericIdentity(claimsId.Name);
            identity.RemoveClaim(identity.GetUserClaim("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name"));
            var nameClaim = new Claim(
                "http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name",
                claimsId.Name,
                "http://www.w3.org/2001/XMLSchema#string",
                claimsId.OriginalIssuer);
            identity.AddClaim(nameClaim);
            
            if (claimsId.ObjectId.IsNotEmpty()) {
                var objectIdClaim = new Claim(ClaimsExtensions.ObjectIdentifierClaimType, claimsId.ObjectId);
                identity.AddClaim(objectIdClaim);
            }

            // Groups are added as role claims, which makes them satisfy GroupOrRoleClaimType.
            foreach (string group in claimsId.GroupClaims) {
                var groupClaim = new Claim("http://schemas.microsoft.com/ws/2008/06/identity/claims/role", group);
                identity.AddClaim(groupClaim);
            }

            // Added last, to mark the identity as rebuilt from a ClaimsId and not from a full
            // token.
            identity.AddClaim(MinimalClaim());

            return identity;
        }

        public static Claim MinimalClaim()
        {
            return new Claim(MinimalClaimType, String.Empty);
        }
    }

    /// <summary>
    /// Thrown and caught within IsOriginalIssuerValid, so it carries the bad issuer into the logged
    /// warning.
    /// </summary>
    class InvalidOriginalIssuerException : Exception
    {
        public InvalidOriginalIssuerException(string issuer) : base("Invalid original issuer: " + issuer)
        {
        }
    }
}
