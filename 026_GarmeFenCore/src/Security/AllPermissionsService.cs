/*
 * A fallback permissions service that grants every permission, whatever the policy or principal.
 * It is a single shared instance, created on first use.
 */
using Permissions = GarmeFen.Core.Security.Permissions;
using SecurityPrincipal = GarmeFen.Core.Security.SecurityPrincipal;

namespace GarmeFen.Core.Security
{
    public class AllPermissionsService : IPermissionsService
    {
        private static AllPermissionsService _instance;

        private AllPermissionsService()
        {
        }

        public static AllPermissionsService Instance
        {
            // The instance is created lazily on the first read and reused for every later read.
            get { return _instance ?? (_instance = new AllPermissionsService()); }
        }

        public Permissions GetEffectivePermissions(Policy policy, SecurityPrincipal securityPrincipal)
        {
            return Permissions.All;
        }
    }
}
