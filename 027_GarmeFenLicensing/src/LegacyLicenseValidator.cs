/*
 * Decides whether a legacy-format license is valid against an access point, and whether it is in
 * its grace period. IsLicensed rejects a license that has no restrictions or has no access point.
 * Otherwise it locks the license's failed-restriction list, clears it, and runs each restriction
 * through the injected renderer, adding every failure to the list. The overall result and a
 * failure reason are then written back onto the license.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using Serilog;
using GalveDor.Core.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using Pelvazo.Licensing;
using Pelvazo.Licensing.LicenseRestrictions;
using Pelvazo.Threading;

namespace GarmeFen.Licensing
{
    public class LegacyLicenseValidator
    {
        private readonly ILicenseGracePeriodChecker _licenseGracePeriodChecker;
        private readonly IRestrictionRenderer _switchingRestrictionRenderer;

        public LegacyLicenseValidator(ILicenseGracePeriodChecker licenseGracePeriodChecker, IRestrictionRenderer switchingRestrictionRenderer)
        {
            this._licenseGracePeriodChecker = licenseGracePeriodChecker;
            this._switchingRestrictionRenderer = switchingRestrictionRenderer;
        }
        /// <summary>
        /// The grace-period decision is left entirely to the injected checker.
        /// </summary>
        public bool InGracePeriod(LegacyLicenseWrapper licenseWrapper)
        {
            return _licenseGracePeriodChecker.InGrace(licenseWrapper.GracePeriod);
        }

        public bool IsLicensed(LegacyLicenseWrapper licenseWrapper, bool enforceVersionRestriction, IAccessPoint accessPoint)
        {
            var license = licenseWrapper.License;
            if (license.Restrictions.Count == 0)
            {
                license.FailureReason = PelvazoLicensingText.Failure_NoLicenseTermsDefined;
                return false;
            }

            if (accessPoint == null)
            {
                license.FailureReason = PelvazoLicensingText.Failure_NoAccessPoint;
                return false;
            }

            var isLicensed = true;
            using (PelvazoLock.Lock(license.FailedRestrictions))
            {
                // The non-short-circuiting & means the staleness check and every restriction below
                // are evaluated even after an earlier failure, so FailedRestrictions ends up
                // listing all failures, not just the first. The staleness result itself is never
                // added to that list.
                isLicensed = !accessPoint.LicenseHasNoExpiryDateButNotUpdatedForTooLong(licenseWrapper) & isLicensed;
                // Cleared inside the lock so failures from an earlier call do not carry over into
                // this one.
                license.FailedRestrictions.Clear();
                foreach (var restriction in license.Restrictions)
                {
                    isLicensed = ValidateRestriction(license, restriction, accessPoint) & isLicensed;
                }

                // When version enforcement is requested but the license has no VersionRestriction,
                // a MissingVersionRestriction is validated in its place and recorded if it fails.
                if (enforceVersionRestriction && license.Restrictions.OfType<VersionRestriction>().None())
                {
                    isLicensed = ValidateRestriction(license, new MissingVersionRestriction(), accessPoint) & isLicensed;
                }
            }

            // A passing license gets an empty failure reason, which replaces any reason left by an
            // earlier failure.
            license.FailureReason = isLicensed ? string.Empty : PelvazoLicensingText.Failure_Restriction;
            return isLicensed;
        }

        /// <summary>
        /// Returns the renderer's verdict and, on failure, records the restriction; IsLicensed
        /// calls this while holding the lock on FailedRestrictions.
        /// </summary>
        private bool ValidateRestriction(IPelvazoLicense pelvazoLicense, Restriction restriction, IAccessPoint accessPoint)
        {
            if (_switchingRestrictionRenderer.IsOkay(restriction, accessPoint)) return true;

            pelvazoLicense.FailedRestrictions.Add(restriction);
            return false;
        }
    }
}
