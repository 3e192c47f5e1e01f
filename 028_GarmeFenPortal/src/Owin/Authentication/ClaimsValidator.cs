/*
 * Checks an identity's claims when the WS-Federation middleware reports a validated token, but
 * only on paths that require it. It logs every claim and throws if the required claim is missing.
 * When the unique-identifier claim type is absent, it copies the required claim's value into that
 * type, so later code can rely on the unique claim being present.
 */
namespace GarmeFen.Portal.Owin.Authentication
{
    using System.Linq;
    using System.Security.Claims;
    using Autofac.AttributeExtensions;
    using Microsoft.Owin;
    using Serilog;
    using GarmeFen.Core.Security;

    [SingleInstance(As = [typeof(IClaimsValidator)])]
    public class ClaimsValidator : IClaimsValidator
    {
        private readonly IOwinPaths _paths;

        private readonly ILogger _logger;

        public ClaimsValidator(IOwinPaths paths, ILogger logger)
        {
            _paths = paths;
            _logger = logger;
        }

        public void ValidateClaims(IOwinContext context, ClaimsIdentity identity, string requiredClaim, string uniqueClaimType)
        {
            // Paths that need no validation leave the identity untouched: nothing is logged,
            // checked or added.
            if (!_paths.RequiresIdentityValidation(context))
            {
                return;
            }

            // Each claim's type and value go into the log context as structured data, logged at
            // debug level.
            _logger.ForContext("Claims", identity.Claims.Select(c => new { c.Type, c.Value }), destructureObjects: true)
                .Debug("Validating claims for {CurrentIdentity} from {AuthenticationType}", identity.DisplayId() ?? "(Unknown)", identity.AuthenticationType);

            this.EnsureClaimExists(identity, requiredClaim);

            // Example: the required name claim holds "alice" and there is no unique claim, so the
            // identity gains a unique claim with the value GetUserClaim returns for that type. An
            // existing unique claim is kept as it is.
            if (!identity.HasClaim(c => c.Type == uniqueClaimType))
            {
                identity.AddClaim(new Claim(uniqueClaimType, identity.GetUserClaim(requiredClaim).Value));
            }
        }

        private void EnsureClaimExists(ClaimsIdentity identity, string claimType)
        {
            if (identity.HasClaim(c => c.Type == claimType))
            {
                return;
            }

            this._logger.Warning("{CurrentIdentity} is missing {ClaimType} claim", identity.DisplayId() ?? "(Unknown)", claimType);

            // The warning is logged before the throw, and the exception ends validation for this
            // identity.
            throw new MissingClaimException(identity.DisplayId(), claimType);
        }
    }
}
