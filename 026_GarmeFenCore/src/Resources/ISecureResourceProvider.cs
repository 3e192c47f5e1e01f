/*
 * Resource lookup contract in which every member takes a SecurityPrincipal: a single resource or
 * its properties by id, child, descendant and organization-wide searches narrowed by ISearchFilter
 * values, and tag listing under a root.
 */
using System.Collections.Generic;

using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public interface ISecureResourceProvider
	{
		Resource GetResource(System.Guid resourceId, SecurityPrincipal principal);

		ResourceProperties GetResourceProperties(System.Guid resourceId, SecurityPrincipal principal);
		/// <summary>
		/// With no filter arguments, searchFilters arrives as an empty array rather than null.
		/// </summary>
		IEnumerable<ResourceProperties> SearchChildResourceProperties(System.Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> GetChildResources(System.Guid parentResourceId, SecurityPrincipal principal);
		IEnumerable<Resource> SearchChildResources(System.Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> SearchDescendantResources(System.Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchDescendantResourceProperties(System.Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		/// <summary>
		/// Organization-wide searches here take the organization as a raw Guid, whereas
		/// ISecureResourceService uses OrganizationId.
		/// </summary>
		IEnumerable<Resource> SearchAllResources(System.Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchAllResourceProperties(System.Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		/// <summary>
		/// In this contract the visible-only search is offered for properties alone.
		/// </summary>
		IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(System.Guid organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
        /// <summary>
        /// Tags are gathered under a root resource id rather than an organization.
        /// </summary>
        IEnumerable<string> ResourceTags(System.Guid rootResourceId, SecurityPrincipal securityPrincipal);
	}
}
