/*
 * Principal-free counterpart of ISecureResourceProvider: the same lookups and searches by id and
 * filter, with organization ids as raw Guids, and properties by id through the inherited
 * IResourcePropertiesProvider. It adds ResourceExists and IsSystemOnly and has no visible-only or
 * tag members.
 */
using System.Collections.Generic;

using GarmeFen.Core.Persistence.SearchFilters;

namespace GarmeFen.Core.Resources
{
	public interface ISystemResourceProvider : IResourcePropertiesProvider
	{
		Resource GetResource(System.Guid resourceId);
		/// <summary>
		/// Called with no filter arguments, searchFilters is an empty array.
		/// </summary>
		IEnumerable<ResourceProperties> SearchChildResourceProperties(System.Guid parentResourceId, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> GetChildResources(System.Guid parentResourceId);
		IEnumerable<Resource> SearchChildResources(System.Guid parentResourceId, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> SearchDescendantResources(System.Guid parentResourceId, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchDescendantResourceProperties(System.Guid parentResourceId, params ISearchFilter[] searchFilters);
		IEnumerable<Resource> SearchAllResources(System.Guid organizationId, params ISearchFilter[] searchFilters);
		IEnumerable<ResourceProperties> SearchAllResourceProperties(System.Guid organizationId, params ISearchFilter[] searchFilters);
        bool ResourceExists(System.Guid resourceId);
		bool IsSystemOnly(System.Guid resourceId);
	}
}
