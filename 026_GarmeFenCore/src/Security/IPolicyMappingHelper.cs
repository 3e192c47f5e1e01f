/*
 * Answers whether a principal is mapped in the global policy or in an organization's policy, or in
 * the global policy or any organization's policy. It also reports the roles the principal holds
 * there, as Role objects, as localized strings or as one combined string.
 */
using System.Collections.Generic;

namespace GarmeFen.Core.Security
{
	public interface IPolicyMappingHelper
	{
		bool IsUserMappedInGlobalOrOrgPolicy(SecurityPrincipal securityPrincipal, IOrganization org);
		bool IsUserMappedInGlobalOrAnyOrgPolicy(SecurityPrincipal securityPrincipal);
		string ListGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization);
		IEnumerable<string> LocalizedGlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization);
		IEnumerable<Role> GlobalAndOrgRoles(SecurityPrincipal securityPrincipal, IOrganization organization);
		IEnumerable<Role> GetAssignedRoles(SecurityPrincipal securityPrincipal, Policy policy);
	}
}
