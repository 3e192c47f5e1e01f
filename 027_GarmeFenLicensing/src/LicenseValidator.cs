using System.Linq;
using NodaTime;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Licensing.Restrictions;

namespace GarmeFen.Licensing
{
    /// <summary>
    /// Validates a JSON-format licence: it must be a real licence, within its contract term, kept
    /// up to date, run on one of its servers, and the installation's users must fit its counts. The outcome is recorded in
    /// the wrapper's FailureReason.
    /// </summary>
    public class LicenseValidator
    {
        private readonly ILicenseGracePeriodChecker _licenseGracePeriodChecker;
        private readonly UsersCountValidator _usersCountValidator;
        private readonly PartnerCountValidator _partnerCountValidator;
        private readonly ServerNameValidator _serverNameValidator;

        public LicenseValidator(ILicenseGracePeriodChecker licenseGracePeriodChecker, UsersCountValidator usersCountValidator, PartnerCountValidator partnerCountValidator, ServerNameValidator serverNameValidator)
        {
            _serverNameValidator = serverNameValidator;
            _licenseGracePeriodChecker = licenseGracePeriodChecker;
            _usersCountValidator = usersCountValidator;
            _partnerCountValidator = partnerCountValidator;
        }

        public bool InGracePeriod(LicenseWrapper licenseWrapper)
        {
            return _licenseGracePeriodChecker.InGrace(licenseWrapper.GracePeriod);
        }

        public bool IsLicensed(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            if (licenseWrapper == null || licenseWrapper == LicenseWrapper.NullLicense)
            {
                if (licenseWrapper != null)
                    licenseWrapper.FailureReason = LicensingText.Failure_NoLicenseTermsDefined;
                return false;
            }

            if (accessPoint == null)
            {
                licenseWrapper.FailureReason = LicensingText.Failure_NoAccessPoint;
                return false;
            }

            // The non-short-circuiting & runs every check, as the legacy validator does.
            var isLicensed = !IsExpired(licenseWrapper);
            isLicensed = !accessPoint.LicenseHasNoExpiryDateButNotUpdatedForTooLong(licenseWrapper) & isLicensed;
            isLicensed = _usersCountValidator.IsValid(licenseWrapper, accessPoint) & isLicensed;
            isLicensed = _partnerCountValidator.IsValid(licenseWrapper, accessPoint) & isLicensed;
            isLicensed = _serverNameValidator.IsValid(licenseWrapper.ServerNamesRegex, licenseWrapper.SandboxServerNamesRegex) & isLicensed;

            licenseWrapper.FailureReason = isLicensed ? string.Empty : LicensingText.Failure_Restriction;
            return isLicensed;
        }

        /// <summary>
        /// A licence is usable up to and including its end date; no end date means no expiry.
        /// </summary>
        private static bool IsExpired(LicenseWrapper licenseWrapper)
        {
            var today = LocalDate.FromDateTime(System.DateTime.Today);
            return licenseWrapper.ExpiryDate.HasValue && licenseWrapper.ExpiryDate.Value < today
                   || licenseWrapper.License.ContractTermStartDate > today;
        }
    }

    /// <summary>
    /// Designers within the licence's designer count (no count means no limit).
    /// </summary>
    public class DesignerCountValidator
    {
        public bool IsValid(LicenseWrapper licenseWrapper, IAccessPoint accessPoint) =>
            !licenseWrapper.DesignersCount.HasValue
            || !accessPoint.DesignerCountExceeds(licenseWrapper.DesignersCount.Value, licenseWrapper.EmailsExcludedFromUserCount.ToArray());
    }

    /// <summary>
    /// Consumers within the licence's consumer count (no count means no limit).
    /// </summary>
    public class ConsumerCountValidator
    {
        public bool IsValid(LicenseWrapper licenseWrapper, IAccessPoint accessPoint) =>
            !licenseWrapper.ConsumersCount.HasValue
            || !accessPoint.ConsumerCountExceeds(licenseWrapper.ConsumersCount.Value, licenseWrapper.EmailsExcludedFromUserCount.ToArray());
    }

    /// <summary>
    /// Partners within the licence's partner count (no count means no limit).
    /// </summary>
    public class PartnerCountValidator
    {
        public bool IsValid(LicenseWrapper licenseWrapper, IAccessPoint accessPoint) =>
            !licenseWrapper.PartnersCount.HasValue
            || !accessPoint.PartnerCountExceeds(licenseWrapper.PartnersCount.Value, licenseWrapper.EmailsExcludedFromUserCount.ToArray());
    }

    /// <summary>
    /// Designers and consumers together within the licence, as the access point counts them.
    /// </summary>
    public class UsersCountValidator
    {
        public bool IsValid(LicenseWrapper licenseWrapper, IAccessPoint accessPoint) =>
            !accessPoint.DoesUsersCountExceedRestrictions(accessPoint.GetUsersCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()), licenseWrapper);
    }
}
