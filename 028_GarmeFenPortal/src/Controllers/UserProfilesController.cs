/*
 * Provides organization-routed JSON endpoints for managing access: a profile overview with user
 * statistics, roles and license user types; a refresh of license user types; and a profile's
 * per-resource permissions. Every public action first checks ManageAccess on the current
 * organization for the current user. RefreshLicenseUserType runs the updater and then returns
 * GetProfiles' result, so both actions give back the same view model shape.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web.Mvc;
using Pelvazo.Attributes;
using GarmeFen.Core.Licensing;
using GarmeFen.Core.Localization;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using GarmeFen.Core.Settings.New;
using GarmeFen.Licensing.LicenseProvider;
using Pelvazo.Collections;
using Pelvazo.Text;
using Pelvazo.Web.Core.Mvc;
using Pelvazo.Web.Core.Routing;

namespace GarmeFen.Portal.Controllers
{
    [TypeScriptService]
    [PelvazoRoute(null, OrganizationRoute = true)]
    public class UserProfilesController : Controller
    {
        public UserProfilesController(IRoles roles, IProfileService profiles, ISecurityService securityService, IUserProvider user,
            IOrganizationSource organization, IPolicyHelper policyHelper, ISecureResourceService resources, IResourceAncestryService resourceAncestry,
            IResourceTypeInfoManager resourceTypes, ILicenseStore licenseStore, ILicenseUserTypeProvider licenseUserTypeProvider,
            AllProfilesLicenseUserTypeLastUpdateTime allProfilesLicenseUserTypeLastUpdateTime,
            IAllProfilesLicenseUserTypeUpdater allProfilesLicenseUserTypeUpdater,
            IUserStatisticsProvider userStatisticsProvider)
        {
            this.roles = roles;
            this.profiles = profiles;
            security = securityService;
            this.user = user;
            this.organization = organization;
            this.policyHelper = policyHelper;
            this.resources = resources;
            this.resourceAncestry = resourceAncestry;
            this.resourceTypes = resourceTypes;
            this.licenseStore = licenseStore;
            this.licenseUserTypeProvider = licenseUserTypeProvider;
            this.allProfilesLicenseUserTypeLastUpdateTime = allProfilesLicenseUserTypeLastUpdateTime;
            this.allProfilesLicenseUserTypeUpdater = allProfilesLicenseUserTypeUpdater;
            this.userStatisticsProvider = userStatisticsProvider;
        }
        public JsonNetResult<UserProfilesViewModel> GetProfiles()
        {
            // The ManageAccess check throws before any profile or statistics data is read.
            security.EnsureCanPerform(organization.Organization, OrganizationPermissionAction.ManageAccess, user.User);

            var userStatistics = userStatisticsProvider.GetUserStatistics();

            // The model takes the total and the designers count from UsersCount, and also the
            // separate designers and consumers counts, together with the time the license user
            // types were last updated.
            return JsonNetResult.Create(
                new UserProfilesViewModel(
                    userStatistics.PartnersCount,
                    new UsersCountViewModel(userStatistics.UsersCount.Total, userStatistics.UsersCount.DesignersCount),
                    userStatistics.DesignersCount,
                    userStatistics.ConsumersCount,
                    ProfileViewModels(),
                    AvailableRoles(),
                    allProfilesLicenseUserTypeLastUpdateTime.Value));
        }

        public JsonNetResult<UserProfilesViewModel> RefreshLicenseUserType()
        {
            security.EnsureCanPerform(organization.Organization, OrganizationPermissionAction.ManageAccess, user.User);

            // The update call finishes before GetProfiles reads the profiles again, and it is
            // given no cancellation token.
            allProfilesLicenseUserTypeUpdater.UpdateAllProfilesLicenseUserTypeInfo(CancellationToken.None);

            return GetProfiles();
        }

        private List<ProfileViewModel> ProfileViewModels()
        {
            // Null profiles are removed before the visibility filter reads them.
            var model = profiles.AllUserProfiles()
                .NotNull()
                .Where(p => p.IsVisible)
                .Select(profile => (profile, profile.GetBestOrganization()))
                .ToList();

            //without the global permission, hide profiles of other organizations
            var filtered = (security.CanPerform(GlobalPermissionAction.ManageOrganizations, user.User)
                    ? model
                    : model.Where(t => t.Item2 == null || Equals(t.Item2.Id, organization.Organization.Id))
                ).ToList();

            // With no organization, the organization name is empty and roles are resolved against
            // Organization.Null. An empty email becomes null, and duplicate role names are
            // removed. The license is fetched again for each profile.
            return filtered.Select(po =>
                    new ProfileViewModel(po.profile.Id, po.profile.User.FullName, po.profile.User.ActiveEmail?.NullIfEmpty(), po.Item2?.LocalizedName ?? string.Empty,
                        policyHelper.GlobalAndOrgRoles(po.profile.User, po.Item2 ?? Organization.Null).Select(r => r.LocalizedName).Distinct(),
                        licenseUserTypeProvider.GetUserType(po.profile, licenseStore.GetLicense().EmailsExcludedFromUserCount.ToArray()).GetLocalized()
                    ))
                .ToList();
        }

        private IEnumerable<String> AvailableRoles()
        {
            // Combines global roles with roles defined for this organization and drops hidden
            // ones. Names are de-duplicated, so a global role and an organization role both called
            // "Editor" appear once.
            return roles.Global
                .Concat(roles.Organization(organization.Organization.TypedId))
                .Where(r => !r.IsHiddenRole).Select(r => r.LocalizedName).Distinct();
        }

        public JsonNetResult<IEnumerable<UserResourcePermissions>> UserResourcePermissions(Guid profileId)
        {
            security.EnsureCanPerform(organization.Organization, OrganizationPermissionAction.ManageAccess, user.User);

            // The profile is looked up by id, and its user drives both the resource search and the
            // policy checks below.
            var profile = profiles.Get(profileId);

            // Policy-root resources are searched as seen by the profile's user and put in a list
            // before the in-memory filters. Resources in other people's personal folders are
            // dropped, as are those whose policy does not map the user. Each remaining resource
            // becomes its path, its type name and the user's folder permissions.
            return JsonNetResult.Create(resources.SearchAllResourceProperties(organization.Organization.TypedId, profile.User, new IsPolicyRootFilter(true))
                .ToList().Where(rp => rp.NotInOtherPersonalFolders(profile.User))
                .Where(r => policyHelper.IsUserMappedInPolicy(profile.User, r.Policy.PersistedValue)).Select(r =>
                    new UserResourcePermissions(resourceAncestry.LocalizedResourcePath(r),
                        resourceTypes.GetTypeInfo(r.ResourceType).LocalizedName,
                        policyHelper.ListFolderPermissions(profile.User, r.Policy.PersistedValue))));
        }

        private readonly IRoles roles;
        private readonly IProfileService profiles;
        private readonly ISecurityService security;
        private readonly IUserProvider user;
        private readonly IOrganizationSource organization;
        private readonly IPolicyHelper policyHelper;
        private readonly ISecureResourceService resources;
        private readonly IResourceAncestryService resourceAncestry;
        private readonly IResourceTypeInfoManager resourceTypes;
        private readonly ILicenseStore licenseStore;
        private readonly ILicenseUserTypeProvider licenseUserTypeProvider;
        /// <summary>
        /// A concrete holder whose Value supplies the last license user type update time reported
        /// by GetProfiles.
        /// </summary>
        private readonly AllProfilesLicenseUserTypeLastUpdateTime allProfilesLicenseUserTypeLastUpdateTime;
        private readonly IAllProfilesLicenseUserTypeUpdater allProfilesLicenseUserTypeUpdater;
        private readonly IUserStatisticsProvider userStatisticsProvider;
    }
}
