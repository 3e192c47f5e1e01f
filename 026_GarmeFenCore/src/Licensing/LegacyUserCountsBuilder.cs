/*
 * Produces the legacy per-tier user counts for a license key when the client still holds an
 * old-format license. Build checks the key and the format, then takes one of two paths. A limited
 * license counts real profiles by security role and policy mapping. Any other license copies its
 * user count into the designer and consumer counts. The result is logged and then hashed before it
 * is returned.
 */
using System;
using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Licensing.Restrictions;
using Pelvazo.Licensing;
using GalveDor.Core.Licensing;
using ILogger = Serilog.ILogger;

namespace GarmeFen.Core.Licensing
{
    public class LegacyUserCountsBuilder : ILegacyUserCountsBuilder
    {
        private readonly ClientGuid _clientGuid;
        private readonly ILicenseStore _licenseStore;
        private readonly ILogger _logger;
        private readonly IProfileService _profileService;
        private readonly ISecurityService _securityService;
        private readonly IPolicyHelper _policyHelper;

        public LegacyUserCountsBuilder(ClientGuid clientGuid,
            ILicenseStore licenseStore,
            ILogger logger,
            IProfileService profileService,
            ISecurityService securityService,
            IPolicyHelper policyHelper)
        {
            _clientGuid = clientGuid;
            _licenseStore = licenseStore;
            _logger = logger;
            _profileService = profileService;
            _securityService = securityService;
            _policyHelper = policyHelper;
        }

        public LegacyUserCounts Build(Guid requestedLicenseKey)
        {
            var licenseWrapper = _licenseStore.GetLicense();

            // Null means no legacy counts apply: either the key is not this client's, or the
            // stored license already uses the new format. The license is read before this check,
            // so the store is queried even when null is returned.
            if (requestedLicenseKey != _clientGuid || licenseWrapper.NewLicenseFormat)
                return null;

            var logger = _logger.ForContext("LicenseKey", requestedLicenseKey);
            logger.Information("Generating license upgrade information.");

            var legacyUserCounts = new LegacyUserCounts();

            // A license with no UserCount also takes the enterprise path, where nothing is set and
            // every count keeps its default.
            if (IsLimitedLicense(licenseWrapper))
                GenerateWithCalculation(licenseWrapper, legacyUserCounts);
            else
                GenerateForEnterpriseLicense(licenseWrapper, legacyUserCounts);

            // Passing true destructures the counts object into the log event's properties rather
            // than logging its string form.
            logger.ForContext(nameof(LegacyUserCounts), legacyUserCounts, true)
                .Information("Finished generating license upgrade information.");
            // Runs last, after every count is assigned, so it works on the final values.
            legacyUserCounts.UpdateEncryptedHash();

            return legacyUserCounts;
        }

        private static bool IsLimitedLicense(ILicenseWrapper licenseWrapper)
            => licenseWrapper.UserCount.HasValue && !licenseWrapper.UserCount.Value.IsUnlimited();

        private void GenerateWithCalculation(ILicenseWrapper licenseWrapper,
            LegacyUserCounts legacyUserCounts)
        {
            var allUserProfiles = _profileService.AllUserProfiles().ToList();
            var emailsExcludedFromUserCount = licenseWrapper?.EmailsExcludedFromUserCount.ToArray();
            // Profiles that match the license's excluded email list are left out of all three
            // counts.
            var usableProfiles = allUserProfiles.Where(p => !p.ExcludedFromLicenseCount(emailsExcludedFromUserCount))
                .ToList();
            var designUsers = usableProfiles.Where(CanManageSecurityOrDesignAnyResource).ToList();

            legacyUserCounts.DesignerUsersCount = designUsers.Count;

            // Designers are removed first, so a profile that both designs and is mapped in a
            // policy counts only as a designer. Except also yields each remaining profile only
            // once.
            var consumerUsers =
                usableProfiles.Except(designUsers).Where(IsUserMappedInGlobalOrAnyOrgPolicy).ToList();

            legacyUserCounts.ConsumerUsersCount = consumerUsers.Count;

            // Viewers are whatever is left. For example, 10 usable profiles, 3 designers and 4
            // mapped consumers give 10 - 3 - 4 = 3 viewers.
            legacyUserCounts.ViewersCount = usableProfiles.Count - designUsers.Count - consumerUsers.Count;
        }

        private static void GenerateForEnterpriseLicense(ILicenseWrapper licenseWrapper,
            LegacyUserCounts legacyUserCounts)
        {
            if (licenseWrapper.UserCount.HasValue)
            {
                // Both counts get the same license value, such as an unlimited count; the viewer
                // count is never set on this path.
                legacyUserCounts.DesignerUsersCount = legacyUserCounts.ConsumerUsersCount =
                    licenseWrapper.UserCount.Value;
            }
        }

        private bool CanManageSecurityOrDesignAnyResource(IProfile profile)
        {
            return _securityService.CanManageSecurityOrDesignAnyResource(
                _policyHelper.GlobalAndAllOrgRoles(profile.SecurityPrincipal));
        }

        private bool IsUserMappedInGlobalOrAnyOrgPolicy(IProfile profile)
        {
            return _policyHelper.IsUserMappedInGlobalOrAnyOrgPolicy(profile.SecurityPrincipal);
        }
    }
}
