using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Security;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;

namespace GarmeFen.Core.Licensing
{
    /// <summary>
    /// Keeps a profile's licence user type info in step with its roles (designer: may manage security or design
    /// some resource; UserHasRole: mapped in the global or an organization's policy, as LegacyUserCountsBuilder
    /// splits users), which LicenseUserTypeProvider reads; and refuses a new counted user the installed licence has
    /// no designer or consumer seat for (the access point's counts). Written from its callers
    /// (AllProfilesLicenseUserTypeUpdater) and the rules beside it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IUserTypeLicensing) })]
    public class UserTypeLicensing : IUserTypeLicensing
    {
        private readonly ILicenseStore _licenseStore;
        private readonly IAccessPoint _accessPoint;
        private readonly ISecurityService _securityService;
        private readonly IPolicyHelper _policyHelper;

        public UserTypeLicensing(ILicenseStore licenseStore, IAccessPoint accessPoint, ISecurityService securityService,
            IPolicyHelper policyHelper)
        {
            _licenseStore = licenseStore;
            _accessPoint = accessPoint;
            _securityService = securityService;
            _policyHelper = policyHelper;
        }

        public bool UpdateLicenseUserTypeInfo(IProfile profile)
        {
            var isDesigner = IsDesigner(_policyHelper.GlobalAndAllOrgRoles(profile.SecurityPrincipal));
            var hasRole = _policyHelper.IsUserMappedInGlobalOrAnyOrgPolicy(profile.SecurityPrincipal);
            if (profile.IsDesigner == isDesigner && profile.UserHasRole == hasRole)
                return false;

            profile.IsDesigner = isDesigner;
            profile.UserHasRole = hasRole;
            return true;
        }

        // Partners take no designer or consumer seat (LicenseUserTypeProvider counts them apart).
        public void EnsureLicensedForNewProfile(IProfile profile)
        {
            if (!profile.IsPartner)
                EnsureLicensedForNewProfile(profile.User.Email, _policyHelper.GlobalAndAllOrgRoles(profile.SecurityPrincipal));
        }

        public void EnsureLicensedForNewProfile(string email, IEnumerable<Role> roles)
        {
            var license = _licenseStore.GetLicense();
            var excludedEmails = license.EmailsExcludedFromUserCount.ToArray();
            if (!_accessPoint.ShouldCountUserEmail(email, excludedEmails))
                return;

            var usersCount = _accessPoint.GetUsersCount(excludedEmails);
            var designer = IsDesigner(roles);
            var exceeds = designer
                ? _accessPoint.DesignersCountWillExceedRestrictions(usersCount, license)
                : _accessPoint.ConsumersCountWillExceedRestrictions(usersCount, license);
            if (exceeds)
            {
                var kind = designer ? "designer" : "consumer";
                throw new LicenseLimitReachedException($"The licence has no {kind} seat left for {email}.",
                    $"Adding {email} as a {kind} would exceed the licence's {kind} limit ({usersCount.DesignersCount} designers, {usersCount.ConsumersCount} consumers counted).");
            }
        }

        private bool IsDesigner(IEnumerable<Role> roles) => _securityService.CanManageSecurityOrDesignAnyResource(roles);
    }
}
