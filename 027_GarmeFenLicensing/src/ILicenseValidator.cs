using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Judges a licence against the installation it runs on.
    /// </summary>
    public interface ILicenseValidator
    {
        bool InGracePeriod(ILicenseWrapper licenseWrapper);

        bool IsLicensed(ILicenseWrapper licenseWrapper, bool enforceVersionRestriction, IAccessPoint accessPoint);
    }

    public static class LicenseValidatorExtensions
    {
        /// <summary>
        /// Checks with the version restriction enforced; only legacy licences carry one.
        /// </summary>
        public static bool IsLicensed(this ILicenseValidator licenseValidator, ILicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            return licenseValidator.IsLicensed(licenseWrapper, true, accessPoint);
        }
    }
}
