using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Interface for providing combined permissions from roles.
	/// </summary>
	public interface IPermissionsProvider
	{
		/// <summary>
		/// Gets the effective permissions by combining permissions from multiple roles.
		/// </summary>
		/// <param name="roles">The collection of roles to evaluate permissions for.</param>
		/// <returns>The combined permissions from all specified roles.</returns>
		Permissions GetEffectivePermissions(IEnumerable<Role> roles);
		/// <summary>
		/// These four scoped methods return permissions without license limits; the licensed
		/// variant is ILicenseIntersectedPermissionsProvider.
		/// </summary>
		Permissions GetGlobalEffectivePermissions(SecurityPrincipal principal);
		Permissions GetTenantEffectivePermissions(SecurityPrincipal principal);
		/// <summary>
		/// Permissions the principal holds within this organization's scope.
		/// </summary>
		Permissions GetOrganizationEffectivePermissions(IOrganization organization, SecurityPrincipal principal);
		/// <summary>
		/// Permissions on one resource, which can differ from the organization level.
		/// </summary>
		Permissions GetResourceEffectivePermissions(Resources.ResourceProperties resource, SecurityPrincipal principal);
	}
}
