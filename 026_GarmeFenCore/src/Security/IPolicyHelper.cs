using System.Collections.Generic;
using Pelvazo.Attributes;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Security
{
	/// <summary>
	/// Policy queries and edits: mappings, role assignments, folder permissions and admins.
	/// </summary>
	public interface IPolicyHelper
	{
		Policy New(Organization organization);
		Policy New(OrganizationId organization);
		Policy GlobalPolicy { get; }
		Policy CurrentOrganizationPolicy { get; }
		/// <summary>
		/// Unlike IsUserInPolicyMappingList, this one carries no promise about group membership.
		/// </summary>
		bool IsUserMappedInPolicy(SecurityPrincipal securityPrincipal, Policy policy);

		/// <summary>
		/// Returns true if the user is directly mapped to the policy, or
		/// one or more of the user's groups is directly or indirectly mapped to the policy.
		/// </summary>
		bool IsUserInPolicyMappingList(SecurityPrincipal securityPrincipal, Policy policy);
		/// <summary>
		/// Includes roles reached through groups; GetDirectlyAssignedRoles is the direct-only
		/// counterpart.
		/// </summary>
		IEnumerable<Role> GetAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy);

		IEnumerable<Role> GetDirectlyAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy);

		IEnumerable<Role> GlobalAndAllOrgRoles(SecurityPrincipal securityPrincipal);

		IEnumerable<Role> GlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization);

		/// <summary>
		/// Same roles as GlobalAndOrgRoles, returned as one display string.
		/// </summary>
		string ListGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization);

		IEnumerable<string> LocalizedGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization);

		string ListFolderPermissions(SecurityPrincipal securityPrincipal, Policy policy);

		/// <summary>
		/// Updates the personal folder policy to specify local entity fallback for all users.
		/// With local entity fallback, only specifically granted users get access (the grant principal provides the permission).
		/// The effective permissions come from the policy mapping roles, NOT from the principal itself.
		/// </summary>
		void UpdatePersonalFolderPolicy(SecurityPrincipal securityPrincipal, Folder personalFolder, Policy orgPolicy);

		Permissions GetDirectlyAssignedFolderPermissions(SecurityPrincipal member, Policy policy);

		IEnumerable<SecurityPrincipal> PrincipalsWithSecurityMapping(Policy policy);

		bool IsUserMappedInGlobalOrAnyOrgPolicy(SecurityPrincipal user);

		/// <summary>
		/// The organization is marked NotNull and must be supplied.
		/// </summary>
		bool IsUserMappedInGlobalOrOrgPolicy(SecurityPrincipal securityPrincipal, [NotNull] IOrganization org);

		bool IsUserMappedInGlobalPolicy(SecurityPrincipal securityPrincipal);
		
		bool IsUserMappedInOrgPolicy(SecurityPrincipal securityPrincipal, Organization org);

		/// <summary>
		/// Replaces the resource's policy with the given one.
		/// </summary>
		void OverrideResourcePolicy(Resource resource, Policy policy);

		IEnumerable<SecurityPrincipal> OrgAdmins(IOrganization organization);

		void AddUserAsAdminInPolicy(User user, Policy policy);

		/// <summary>
		/// Policies the principal is mapped to, either directly or indirectly through group.
		/// </summary>
		IReadOnlyCollection<Policy> MappedInPolicies(SecurityPrincipal principal);
	}
}
