/*
 * Four providers each report one seat limit from a license (partners, designers, all users,
 * consumers) as a display entry and, when exceeded, as a failure message. Each is registered as a
 * single shared instance under ILicenseComponentDetailProvider, so all four can be resolved
 * through that one interface. Detail returns null when its limit does not apply; otherwise it
 * counts seats from the access point, skipping the license's excluded emails, and picks a text
 * that also lists those emails when there are any. FailureDetail asks the matching validator first
 * and formats a message only when the check fails. The CountingConsumersAsDesigners switch decides
 * which of the designer, users and consumer counts are used or reported.
 */
using System;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Licensing;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Licensing
{
    [SingleInstance(As = new Type[] {typeof(ILicenseComponentDetailProvider)})]
    public class PartnerCountDetailProvider : ILicenseComponentDetailProvider
    {
        // Used only by FailureDetail; Detail reports the counts whether or not they are within the
        // limit.
        private PartnerCountValidator partnerCountValidator;

        public PartnerCountDetailProvider(PartnerCountValidator partnerCountValidator)
        {
            this.partnerCountValidator = partnerCountValidator;
        }

        public ClientLicenseRestrictionInfo Detail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // A license with no partner limit yields no entry at all, and null tells the caller
            // there is nothing to show.
            if (!licenseWrapper.PartnersCount.HasValue)
                return null;
            
            // The excluded emails are passed to the count so the number shown is measured the same
            // way the license limit is applied.
            var partnerCount = accessPoint.PartnerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());
            string details;
            // With excluded emails the longer text is used and the emails are joined with ", ",
            // e.g. two addresses become "a, b"; with none, the shorter text omits the list.
            if (licenseWrapper.EmailsExcludedFromUserCount.Any())
                details = string.Format(LicensingText.Details_PartnersInUseFilteredByExcludedEmails, partnerCount, licenseWrapper.PartnersCount, licenseWrapper.EmailsExcludedFromUserCount.Join(", "));
            else
                details = string.Format(LicensingText.Details_PartnersInUse, partnerCount, licenseWrapper.PartnersCount);
            // Details and Tooltip carry the same string.
            return new ClientLicenseRestrictionInfo
            {
                RestrictionType = LicensingText.Title_PartnerCount,
                Details = details,
                Tooltip = details
            };
        }
        
        public string FailureDetail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // The message takes the limit first and the count in use second, the reverse of the
            // order Detail passes them; the count is queried again here rather than reused.
            if (!partnerCountValidator.IsValid(licenseWrapper, accessPoint))
                return string.Format(LicensingText.Failure_PartnerCountExceeded, licenseWrapper.PartnersCount, accessPoint.PartnerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()));
            return null;
        }
    }

    [SingleInstance(As = new Type[] {typeof(ILicenseComponentDetailProvider)})]
    public class DesignerCountDetailProvider : ILicenseComponentDetailProvider
    {
        private DesignerCountValidator designerCountValidator;

        public DesignerCountDetailProvider(DesignerCountValidator designerCountValidator)
        {
            this.designerCountValidator = designerCountValidator;
        }

        public ClientLicenseRestrictionInfo Detail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            if (!licenseWrapper.DesignersCount.HasValue)
                return null;

            // With the switch on, the designer figure is the DesignersCount from the GetUsersCount
            // breakdown; otherwise DesignerCount is used. FailureDetail makes the same choice so
            // both texts quote the same number.
            var designerCount = CoreSwitch.CountingConsumersAsDesigners.Enabled
                ? accessPoint.GetUsersCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()).DesignersCount
                : accessPoint.DesignerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());

            string details;
            if (licenseWrapper.EmailsExcludedFromUserCount.Any())
                details = string.Format(LicensingText.Details_DesignersInUseFilteredByExcludedEmails, designerCount, licenseWrapper.DesignersCount, licenseWrapper.EmailsExcludedFromUserCount.Join(", "));
            else
                details = string.Format(LicensingText.Details_DesignersInUse, designerCount, licenseWrapper.DesignersCount);
            return new ClientLicenseRestrictionInfo
            {
                RestrictionType = LicensingText.Title_DesignerCount,
                Details = details,
                Tooltip = details
            };
        }

        public string FailureDetail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // Returning early on a valid license means the access point is not queried for a count
            // on the success path.
            if (designerCountValidator.IsValid(licenseWrapper, accessPoint))
                return null;

            var designerCount = CoreSwitch.CountingConsumersAsDesigners.Enabled
                ? accessPoint.GetUsersCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()).DesignersCount
                : accessPoint.DesignerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());

            return string.Format(LicensingText.Failure_DesignerCountExceeded, licenseWrapper.DesignersCount, designerCount);
        }
    }
    
    [SingleInstance(As = new Type[] { typeof(ILicenseComponentDetailProvider) })]
    public class UsersCountDetailProvider : ILicenseComponentDetailProvider
    {
        private UsersCountValidator usersCountValidator;

        public UsersCountDetailProvider(UsersCountValidator usersCountValidator)
        {
            this.usersCountValidator = usersCountValidator;
        }

        // Unlike the other providers there is no HasValue guard, so an entry is produced whenever
        // the switch is on.
        public ClientLicenseRestrictionInfo Detail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // users count is only applicable in counting consumers as designers licensing scheme.
            if (!CoreSwitch.CountingConsumersAsDesigners.Enabled)
                return null;

            // Total is the all-user figure from the same breakdown the designer provider uses when
            // the switch is on.
            var usersCount = accessPoint.GetUsersCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()).Total;
            // Both counts are nullable, so the sum is null if either is missing; e.g. 5 designers
            // and 20 consumers give 25, but a missing consumer count gives null, which
            // string.Format renders as empty text.
            var total = licenseWrapper.DesignersCount + licenseWrapper.ConsumersCount;
            string details;
            if (licenseWrapper.EmailsExcludedFromUserCount.Any())
                details = string.Format(LicensingText.Details_UsersInUseFilteredByExcludedEmails, usersCount, total, licenseWrapper.EmailsExcludedFromUserCount.Join(", "));
            else
                details = string.Format(LicensingText.Details_UsersInUse, usersCount, total);
            return new ClientLicenseRestrictionInfo
            {
                RestrictionType = LicensingText.Title_UsersCount,
                Details = details,
                Tooltip = details
            };
        }

        public string FailureDetail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // users count is only applicable in counting consumers as designers licensing scheme.
            if (!CoreSwitch.CountingConsumersAsDesigners.Enabled)
                return null;

            // Valid licenses return null before the user count is fetched.
            if (usersCountValidator.IsValid(licenseWrapper, accessPoint))
                return null;

            var usersCount = accessPoint.GetUsersCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()).Total;
            // The limit is recomputed with the same nullable sum as in Detail, then the current
            // total follows it.
            return string.Format(LicensingText.Failure_UsersCountExceeded, licenseWrapper.DesignersCount + licenseWrapper.ConsumersCount, usersCount);

        }
    }

    [SingleInstance(As = new Type[] { typeof(ILicenseComponentDetailProvider) })]
    public class ConsumerCountDetailProvider : ILicenseComponentDetailProvider
    {
        private ConsumerCountValidator consumerCountValidator;

        public ConsumerCountDetailProvider(ConsumerCountValidator consumerCountValidator)
        {
            this.consumerCountValidator = consumerCountValidator;
        }

        public ClientLicenseRestrictionInfo Detail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // consumer count is not applicable in counting consumers as designers licensing scheme.
            if (CoreSwitch.CountingConsumersAsDesigners.Enabled)
                return null;

            // Even with the switch off, a license without a consumer limit yields no entry.
            if (!licenseWrapper.ConsumersCount.HasValue)
                return null;

            var consumerCount = accessPoint.ConsumerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray());

            string details;
            if (licenseWrapper.EmailsExcludedFromUserCount.Any())
                details = string.Format(LicensingText.Details_ConsumersInUseFilteredByExcludedEmails, consumerCount, licenseWrapper.ConsumersCount, licenseWrapper.EmailsExcludedFromUserCount.Join(", "));
            else
                details = string.Format(LicensingText.Details_ConsumersInUse, consumerCount, licenseWrapper.ConsumersCount);
            return new ClientLicenseRestrictionInfo
            {
                RestrictionType = LicensingText.Title_ConsumerCount,
                Details = details,
                Tooltip = details
            };
        }

        public string FailureDetail(LicenseWrapper licenseWrapper, IAccessPoint accessPoint)
        {
            // consumer count is not applicable in counting consumers as designers licensing scheme.
            if (CoreSwitch.CountingConsumersAsDesigners.Enabled)
                return null;

            // As with partners, the limit comes first and the freshly queried consumer count
            // second.
            if (!consumerCountValidator.IsValid(licenseWrapper, accessPoint))
                return string.Format(LicensingText.Failure_ConsumerCountExceeded, licenseWrapper.ConsumersCount, accessPoint.ConsumerCount(licenseWrapper.EmailsExcludedFromUserCount.ToArray()));
            return null;
        }
    }
}
