using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Interface for providing permissions that are intersected with license permissions.
	/// This interface defines methods to calculate effective permissions at various security scopes,
	/// ensuring that permissions are limited by what is allowed by the current license.
	/// </summary>
	public interface ILicenseIntersectedPermissionsProvider
	{
		/// <summary>
		/// Gets the effective permissions by combining permissions from multiple roles and applying license limitations.
		/// </summary>
		/// <param name="roles">The collection of roles to evaluate permissions for.</param>
		/// <returns>The combined permissions from all specified roles, limited by license permissions.</returns>
		Permissions GetEffectivePermissions(IEnumerable<Role> roles);

		/// <summary>
		/// Gets the global effective permissions for a security principal, limited by license permissions.
		/// </summary>
		/// <param name="principal">The security principal to get permissions for.</param>
		/// <returns>The global permissions available to the principal, filtered by license permissions.</returns>
		Permissions GetGlobalEffectivePermissions(SecurityPrincipal principal);

		/// <summary>
		/// Gets the tenant-level effective permissions for a security principal, limited by license permissions.
		/// </summary>
		/// <param name="principal">The security principal to get permissions for.</param>
		/// <returns>The tenant permissions available to the principal, filtered by license permissions.</returns>
		Permissions GetTenantEffectivePermissions(SecurityPrincipal principal);

		/// <summary>
		/// Gets the organization-level effective permissions for a security principal, limited by license permissions.
		/// </summary>
		/// <param name="organization">The organization to evaluate permissions for.</param>
		/// <param name="principal">The security principal to get permissions for.</param>
		/// <returns>The organization permissions available to the principal, filtered by license permissions.</returns>
		Permissions GetOrganizationEffectivePermissions(IOrganization organization, SecurityPrincipal principal);

		/// <summary>
		/// Gets the resource-level effective permissions for a security principal, limited by license permissions.
		/// </summary>
		/// <param name="resource">The resource properties to evaluate permissions for.</param>
		/// <param name="principal">The security principal to get permissions for.</param>
		/// <returns>The resource permissions available to the principal, filtered by license permissions.</returns>
		Permissions GetResourceEffectivePermissions(Resources.ResourceProperties resource, SecurityPrincipal principal);
	}
}
