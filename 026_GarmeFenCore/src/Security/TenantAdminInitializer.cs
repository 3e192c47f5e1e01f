using System.Linq;
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Security
{
    /// <summary>
    /// Makes a user an administrator of the installation: maps the user to the built-in admin role in the global
    /// policy (PersistedPolicyHelper.AddUserAsAdminInPolicy) and saves it. Internal users are added only when asked.
    /// A principal's identity type is the kind of its id (Windows principal, claims, internal user, ...): a user whose
    /// kind no principal of the global policy has yet (say, after the sign-in method changed) becomes admin, so the
    /// first user of that kind is not locked out. Written from its callers (PolicyInitializationMiddleware, the
    /// authentication and admin API controllers).
    /// </summary>
    [SingleInstance(As = new[] { typeof(ITenantAdminInitializer) })]
    public class TenantAdminInitializer : ITenantAdminInitializer
    {
        private readonly IPolicyAccess _policyAccess;
        private readonly IPolicyHelper _policyHelper;

        public TenantAdminInitializer(IPolicyAccess policyAccess, IPolicyHelper policyHelper)
        {
            _policyAccess = policyAccess;
            _policyHelper = policyHelper;
        }

        public void AddUserAsAdminIfIdentityTypeNotAlreadyOnPolicy(User user)
        {
            var identityType = user.Id?.GetType();
            if (_policyAccess.GetPolicyForRead(PolicyHelper.GlobalPolicyId).Principals.All(p => p.Id?.GetType() != identityType))
                AddUserAsAdmin(user);
        }

        public void AddUserAsAdmin(User user, bool addIfInternal = false)
        {
            if (user.IsInternalUser && !addIfInternal)
                return;

            var policy = _policyAccess.GetPolicyForWrite(PolicyHelper.GlobalPolicyId);
            _policyHelper.AddUserAsAdminInPolicy(user, policy);
            _policyAccess.Save(policy);
        }
    }
}
