using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Licensing.Restrictions;

namespace GarmeFen.Portal.Helpers.Admin
{
    /// <summary>
    /// The running portal's access point: users are the saved user profiles, each counted under
    /// its licence user type (excluded, designer, consumer, partner); data sources are what the
    /// installed data-source plug-ins count as active (none without a plug-in).
    /// </summary>
    [SingleInstance(As = new[] { typeof(IAccessPoint), typeof(IAccessPointProvider) })]
    public class PortalAccessPoint : IAccessPoint, IAccessPointProvider
    {
        private readonly IProfileService _profileService;
        private readonly ILicenseUserTypeProvider _userTypeProvider;
        private readonly IPolicyHelper _policyHelper;
        private readonly ISecurityService _securityService;
        private readonly IEnumerable<IDataSourceCountProvider> _dataSourceCountProviders;
        private readonly LicenseUpdateTime _licenseUpdateTime;
        private readonly DaysLicenseBecomeInvalidIfNotUpdated _daysLicenseBecomeInvalidIfNotUpdated;

        public PortalAccessPoint(IProfileService profileService, ILicenseUserTypeProvider userTypeProvider,
            IPolicyHelper policyHelper, ISecurityService securityService,
            IEnumerable<IDataSourceCountProvider> dataSourceCountProviders,
            LicenseUpdateTime licenseUpdateTime, DaysLicenseBecomeInvalidIfNotUpdated daysLicenseBecomeInvalidIfNotUpdated)
        {
            _profileService = profileService;
            _userTypeProvider = userTypeProvider;
            _policyHelper = policyHelper;
            _securityService = securityService;
            _dataSourceCountProviders = dataSourceCountProviders;
            _licenseUpdateTime = licenseUpdateTime;
            _daysLicenseBecomeInvalidIfNotUpdated = daysLicenseBecomeInvalidIfNotUpdated;
        }

        public IAccessPoint GetAccessPoint() => this;

        private int Count(LicenseUserType userType, string[] excludedEmails)
            => _profileService.AllUserProfiles().Count(p => _userTypeProvider.GetUserType(p, excludedEmails) == userType);

        /// <summary>
        /// A negative limit stands for no limit; otherwise the count may reach the limit but not pass it.
        /// </summary>
        private static bool Exceeds(int count, int? limit) => limit.HasValue && !limit.Value.IsUnlimited() && count > limit.Value;

        public int DesignerCount(string[] excludedEmails) => Count(LicenseUserType.Designer, excludedEmails);

        public bool DesignerCountExceeds(int designerCount, string[] excludedEmails) => Exceeds(DesignerCount(excludedEmails), designerCount);

        public int ConsumerCount(string[] excludedEmails) => Count(LicenseUserType.Consumer, excludedEmails);

        public bool ConsumerCountExceeds(int consumerCount, string[] excludedEmails) => Exceeds(ConsumerCount(excludedEmails), consumerCount);

        public int PartnerCount(string[] excludedEmails) => Count(LicenseUserType.Partner, excludedEmails);

        public bool PartnerCountExceeds(int partnerCount, string[] excludedEmails) => Exceeds(PartnerCount(excludedEmails), partnerCount);

        public UsersCount GetUsersCount(string[] excludedEmails)
        {
            var types = _profileService.AllUserProfiles().Select(p => _userTypeProvider.GetUserType(p, excludedEmails)).ToList();
            return new UsersCount(types.Count(t => t == LicenseUserType.Designer), types.Count(t => t == LicenseUserType.Consumer));
        }

        /// <summary>
        /// Designers never pass the designer limit. Consumers pass the consumer limit only when
        /// consumers are counted as designers and the designer seats left over take them in (the
        /// total stays within both limits together).
        /// </summary>
        public bool DoesUsersCountExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper)
        {
            var designers = licenseWrapper.DesignersCount;
            var consumers = licenseWrapper.ConsumersCount;
            if (Exceeds(usersCount.DesignersCount, designers))
                return true;
            if (!CoreSwitch.CountingConsumersAsDesigners.Enabled || designers is null || designers.Value.IsUnlimited())
                return Exceeds(usersCount.ConsumersCount, consumers);
            return consumers.HasValue && !consumers.Value.IsUnlimited() && usersCount.Total > designers.Value + consumers.Value;
        }

        public bool DesignersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper)
            => DoesUsersCountExceedRestrictions(new UsersCount(usersCount.DesignersCount + 1, usersCount.ConsumersCount), licenseWrapper);

        public bool ConsumersCountWillExceedRestrictions(UsersCount usersCount, ILicenseWrapper licenseWrapper)
            => DoesUsersCountExceedRestrictions(new UsersCount(usersCount.DesignersCount, usersCount.ConsumersCount + 1), licenseWrapper);

        public int GetDataSourceCount() => _dataSourceCountProviders.Sum(p => p.CountActiveDataSources());

        public bool DataSourceQuotaExceeded(int limit) => !limit.IsUnlimited() && GetDataSourceCount() > limit;

        public bool DataSourceQuotaReached(int limit) => !limit.IsUnlimited() && GetDataSourceCount() >= limit;

        /// <summary>
        /// A licence without an end date must be refreshed (SaveLicenseUpdateTime) at least every
        /// DaysLicenseBecomeInvalidIfNotUpdated days; one never refreshed is overdue.
        /// </summary>
        public bool LicenseHasNoExpiryDateButNotUpdatedForTooLong(ILicenseWrapper licenseWrapper)
            => !licenseWrapper.ExpiryDate.HasValue
               && _licenseUpdateTime.Value.ToUniversalTime().AddDays(_daysLicenseBecomeInvalidIfNotUpdated.Value) < DateTime.UtcNow;

        public int UserCount(string[] excludedEmails)
            => _profileService.AllUserProfiles().Count(p => !_userTypeProvider.ExcludedFromLicenseCount(p, excludedEmails));

        public bool UserCountExceeds(int userCount, string[] excludedEmails) => Exceeds(UserCount(excludedEmails), userCount);

        public bool ShouldCountUserEmail(string email, string[] excludedEmails) => _userTypeProvider.ShouldCountUserEmail(email, excludedEmails);

        /// <summary>
        /// Counted users who neither design nor are mapped in any policy, as the legacy user
        /// counts split them.
        /// </summary>
        public int ViewerCount => _profileService.AllUserProfiles()
            .Where(p => !_userTypeProvider.ExcludedFromLicenseCount(p, null))
            .Count(p => !_securityService.CanManageSecurityOrDesignAnyResource(_policyHelper.GlobalAndAllOrgRoles(p.SecurityPrincipal))
                        && !_policyHelper.IsUserMappedInGlobalOrAnyOrgPolicy(p.SecurityPrincipal));
    }
}
