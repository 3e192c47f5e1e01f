using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Licensing;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Scripts;

namespace GarmeFen.Portal.Filters.Attributes
{
    /// <summary>
    /// The client objects telling the page what the signed-in user may do (UserModule registers one of each per user):
    /// for every action of <typeparamref name="TAction"/>, its permission name and whether the user's effective
    /// permissions on the policy allow it. Built for the user of each request, so nothing is cached across users.
    /// </summary>
    public abstract class PermissionsClientObjectBuilder<TAction> : IClientObjectBuilder where TAction : struct, Enum
    {
        private readonly IUserProvider _user;
        private readonly IPermissionsService _permissionsService;

        protected PermissionsClientObjectBuilder(IUserProvider user, IPermissionsService permissionsService)
        {
            _user = user;
            _permissionsService = permissionsService;
        }

        public abstract string Id { get; }
        public PelvazoCacheDependency CacheDependency => null;
        public CacheExpireType CacheExpireType => CacheExpireType.Sliding;
        public string CacheKey => string.Empty;
        public bool OverridesExisting => true;

        protected abstract Policy Policy { get; }

        public object Build()
        {
            var permissions = _permissionsService.GetEffectivePermissions(Policy, _user.User);
            return Enum.GetValues(typeof(TAction)).Cast<Enum>()
                .ToDictionary(Permissions.GetActionName, permissions.CanPerform);
        }
    }

    /// <summary>Actions on the global policy.</summary>
    public class GlobalPermissionsClientObjectBuilder(IUserProvider user, IPermissionsService permissionsService, IPolicyHelper policyHelper)
        : PermissionsClientObjectBuilder<GlobalPermissionAction>(user, permissionsService)
    {
        public override string Id => "GlobalPermissions";
        protected override Policy Policy => policyHelper.GlobalPolicy;
    }

    /// <summary>Tenant actions, granted on the global policy.</summary>
    public class TenantPermissionsClientObjectBuilder(IUserProvider user, IPermissionsService permissionsService, IPolicyHelper policyHelper)
        : PermissionsClientObjectBuilder<TenantPermissionAction>(user, permissionsService)
    {
        public override string Id => "TenantPermissions";
        protected override Policy Policy => policyHelper.GlobalPolicy;
    }

    /// <summary>Actions on the current organization's policy.</summary>
    public class OrganizationPermissionsClientObjectBuilder(IUserProvider user, IPermissionsService permissionsService, IPolicyHelper policyHelper)
        : PermissionsClientObjectBuilder<OrganizationPermissionAction>(user, permissionsService)
    {
        public override string Id => "OrganizationPermissions";
        protected override Policy Policy => policyHelper.CurrentOrganizationPolicy;
    }

    /// <summary>Resource design actions on the current organization's policy.</summary>
    public class ResourceDesignPermissionsClientObjectBuilder(IUserProvider user, IPermissionsService permissionsService, IPolicyHelper policyHelper)
        : PermissionsClientObjectBuilder<ResourceDesignPermissionAction>(user, permissionsService)
    {
        public override string Id => "ResourceDesignPermissions";
        protected override Policy Policy => policyHelper.CurrentOrganizationPolicy;
    }

    /// <summary>Resource actions on the current organization's policy.</summary>
    public class ResourceTypePermissionsClientObjectBuilder(IUserProvider user, IPermissionsService permissionsService, IPolicyHelper policyHelper)
        : PermissionsClientObjectBuilder<ResourcePermissionAction>(user, permissionsService)
    {
        public override string Id => "ResourceTypePermissions";
        protected override Policy Policy => policyHelper.CurrentOrganizationPolicy;
    }

    /// <summary>
    /// The names of the licensed features, for the page to show or hide what the licence allows.
    /// </summary>
    public class LicensedFeaturesClientObjectBuilder(ILicensedFeaturesProvider licensedFeatures) : IClientObjectBuilder
    {
        public string Id => "LicensedFeatures";
        public PelvazoCacheDependency CacheDependency => null;
        public CacheExpireType CacheExpireType => CacheExpireType.Sliding;
        public string CacheKey => string.Empty;
        public bool OverridesExisting => true;

        public object Build() => licensedFeatures.LicensedFeatures.ToArray();
    }
}
