/*
 * Decides whether a user would push the stored license past its user count. The actual check is
 * passed to the user count restrictor, together with the current access point and the license's
 * excluded emails.
 */
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Licensing.AccessPointProvider;
using GarmeFen.Licensing.LicenseProvider;
using GarmeFen.Licensing.Restrictions;
using Pelvazo.Security;

namespace GarmeFen.Core.Security
{
    [SingleInstance(As = [typeof(IUserCountSecurityProvider)])]
    public class UserCountSecurityProvider : IUserCountSecurityProvider
    {
        private readonly IAccessPointProvider _accessPointProvider;
        private readonly IUserCountRestrictor _userCountRestrictor;
        private readonly ILicenseStore _licenseStore;

        public UserCountSecurityProvider(IAccessPointProvider accessPointProvider, IUserCountRestrictor userCountRestrictor, ILicenseStore licenseStore)
        {
            _accessPointProvider = accessPointProvider;
            _userCountRestrictor = userCountRestrictor;
            _licenseStore = licenseStore;
        }

        public bool WillExceedRestriction(SecurityPrincipal securityPrincipal)
        {
            // A principal mapped in no global or organization policy is never counted, so the
            // license is not even read for it.
            return PolicyHelper.Static.IsUserMappedInGlobalOrAnyOrgPolicy(securityPrincipal) && WillExceedRestriction(securityPrincipal.Email);
        }

        public bool WillExceedRestriction(string emailAddress)
        {
            var license = _licenseStore.GetLicense();
            var userCount = license?.UserCount;
            var emailsExcludedFromUseCount = license?.EmailsExcludedFromUserCount;

            // A missing license, or one without a user count, gives false, because the &&
            // short-circuits before the excluded email list is read.
            return userCount.HasValue && _userCountRestrictor.WillExceedRestriction(_accessPointProvider.GetAccessPoint(), userCount.Value, emailsExcludedFromUseCount.ToArray(), emailAddress);
        }
    }
}
