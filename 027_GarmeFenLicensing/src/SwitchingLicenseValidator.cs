/*
 * Routes license checks to the legacy or the new validator according to the runtime type of the
 * wrapper. AlwaysLicensedLicense passes both checks without inspection. Any other wrapper type,
 * and a null wrapper, falls to the default case and fails both checks.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Licensing
{
    [SingleInstance(As = new[] { typeof(ILicenseValidator) })]
    public class SwitchingLicenseValidator : ILicenseValidator
    {
        private readonly LegacyLicenseValidator legacyValidator;
        private readonly LicenseValidator newLicenseValidator;

        public SwitchingLicenseValidator(LegacyLicenseValidator legacyLicenseValidator, LicenseValidator licenseValidator)
        {
            this.legacyValidator = legacyLicenseValidator;
            this.newLicenseValidator = licenseValidator;
        }

        public bool InGracePeriod(ILicenseWrapper licenseWrapper)
        {
            // Cases are tried from top to bottom, so AlwaysLicensedLicense is matched before the
            // legacy and new wrapper types.
            switch (licenseWrapper)
            {
                case AlwaysLicensedLicense _:
                    return true;
                case LegacyLicenseWrapper legacyLicenseWrapper:
                    return legacyValidator.InGracePeriod(legacyLicenseWrapper);
                case LicenseWrapper licenseNewWrapper:
                    return newLicenseValidator.InGracePeriod(licenseNewWrapper);
                default:
                    return false;
            }
        }

        public bool IsLicensed(ILicenseWrapper licenseWrapper, bool enforceVersionRestriction, IAccessPoint accessPoint)
        {
            switch (licenseWrapper)
            {
                case AlwaysLicensedLicense _:
                    return true;
                case LegacyLicenseWrapper legacyLicenseWrapper:
                    return legacyValidator.IsLicensed(legacyLicenseWrapper, enforceVersionRestriction, accessPoint);
                case LicenseWrapper licenseNewWrapper:
                    // The new validator takes no version-enforcement flag, so
                    // enforceVersionRestriction only affects legacy licenses.
                    return newLicenseValidator.IsLicensed(licenseNewWrapper, accessPoint);
                default:
                    return false;
            }
        }
    }
}
