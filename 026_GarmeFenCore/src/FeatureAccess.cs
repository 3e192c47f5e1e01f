/*
 * Decides whether a user gets internal-only features: a master switch gates everything, then a
 * bypass switch, support-user status or the user's email domain grants access.
 */
using System.Linq;
using GarmeFen.Core.Security;

namespace GarmeFen.Core
{
    public static class FeatureAccess
    {
        private static readonly string[] PermittedEmailDomains = { "@company.example", "@company-group.example" };

        public static bool HasPelvazoInternalFeatureAccess(this SecurityPrincipal user)
        {
            if (!CoreSwitch.InternalUserFeatureAccess.Enabled)
            {
                return false;
            }

            // A bypass or a support user skips the lookup and gets true; otherwise the user is
            // reloaded by id and passes only if the email ends with a permitted domain, ignoring
            // case, with a missing principal or email giving false.
            if (!CoreSwitch.BypassInternalUserCheck.Enabled && !User.IsSupportUser(user))
            {
                var principal = SecurityPrincipalProvider.Instance.FromId(user.UserId);
                if (principal != null)
                {
                    var userEmailAddress = principal.Email;
                    if (userEmailAddress != null)
                    {
                        return PermittedEmailDomains.Any(domain => userEmailAddress.EndsWith(domain, System.StringComparison.OrdinalIgnoreCase));
                    }
                }
                return false;
            }

            return true;
        }
    }
}
