/*
 * Validates a claims identity within an OWIN context, given a required claim and the claim type
 * that must be unique.
 */
using System.Security.Claims;
using Microsoft.Owin;

namespace GarmeFen.Portal.Owin.Authentication
{
    public interface IClaimsValidator
    {
        void ValidateClaims(IOwinContext context, ClaimsIdentity identity, string requiredClaim, string uniqueClaimType);
    }
}
