/*
 * Computes effective permissions from a set of roles, or for a security principal at global,
 * tenant, organization or resource scope.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security;

public interface IBIPermissionsProvider
{
	Permissions GetEffectivePermissions(IEnumerable<Role> roles);

	Permissions GetGlobalEffectivePermissions(SecurityPrincipal principal);

	Permissions GetTenantEffectivePermissions(SecurityPrincipal principal);

	Permissions GetOrganizationEffectivePermissions(IOrganization organization, SecurityPrincipal principal);

	Permissions GetResourceEffectivePermissions(ResourceProperties resource, SecurityPrincipal principal);
}
