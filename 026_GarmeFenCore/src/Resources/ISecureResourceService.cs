/*
 * Principal-scoped resource service: properties, or the resource for read or for write, by id;
 * searches over children, descendants and a whole organization, narrowed by filters; tags under a
 * root. Organization-wide members take OrganizationId, and ResourceExists is the one member
 * without a principal.
 */
using System.Collections.Generic;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public interface ISecureResourceService
	{
		ResourceProperties GetResourceProperties(System.Guid resourceId, SecurityPrincipal principal);
		/// <summary>
		/// Read and write retrieval are separate members with the same signature, so callers pick
		/// the access mode by which one they call.
		/// </summary>
		Resource GetResourceForRead(System.Guid resourceId, SecurityPrincipal principal);
		Resource GetResourceForWrite(System.Guid resourceId, SecurityPrincipal principal);
		/// <summary>
		/// Called with no filter arguments, searchFilters is an empty array.
		/// </summary>
		IEnumerable<ResourceProperties> SearchChildResourceProperties(System.Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> SearchChildResources(System.Guid parentResourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchDescendantResourceProperties(System.Guid resourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> SearchDescendantResources(System.Guid resourceId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchAllResourceProperties(OrganizationId organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> SearchAllResources(OrganizationId organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(OrganizationId organizationId, SecurityPrincipal principal, params ISearchFilter[] searchFilters);
        /// <summary>
        /// Takes only an id, so it answers without any principal.
        /// </summary>
        bool ResourceExists(System.Guid resourceId);
        IEnumerable<string> ResourceTags(System.Guid rootResourceId, SecurityPrincipal principal);
	}
}
