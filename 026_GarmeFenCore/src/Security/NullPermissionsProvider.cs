using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security;
/// <summary>
/// This is needed when filtering put the global user/permissions assigners because when someone is given permission at the global level, you can filter on lower level instances (e.g. org, business unit, device (instance of Assigner)) but the global filters like users won't work
/// because there really is no such thing as a "NullUserProvider".
/// </summary>
// ReSharper disable once UnusedMember.Global
class NullPermissionsProvider : IPermissionsProvider {
    /// <summary>
    /// Every query returns Permissions.None whatever the roles, principal, organization or
    /// resource, so this provider never grants anything.
    /// </summary>
    public Permissions GetEffectivePermissions( IEnumerable<Role> roles ) => Permissions.None;
    /// <summary>
    /// The principal is not examined, so a global-level grant made elsewhere adds nothing through
    /// this provider.
    /// </summary>
    public Permissions GetGlobalEffectivePermissions( SecurityPrincipal principal ) => Permissions.None;
    public Permissions GetTenantEffectivePermissions( SecurityPrincipal principal ) => Permissions.None;
    public Permissions GetOrganizationEffectivePermissions( IOrganization organization, SecurityPrincipal principal ) => Permissions.None;
    public Permissions GetResourceEffectivePermissions( ResourceProperties resource, SecurityPrincipal principal ) => Permissions.None;
}
