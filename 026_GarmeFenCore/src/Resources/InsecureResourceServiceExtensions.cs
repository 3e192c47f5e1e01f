using System;
using System.Collections.Generic;

using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;
using Pelvazo.Collections;

namespace GarmeFen.Core.Resources
{
	public static class InsecureResourceServiceExtensions
	{
		public static Resource? GetResourceForRead(this IInsecureResourceService insecureResourceService, Guid parentId, string resourceName)
		{
			// Returns the first child whose name matches, or null when none does; if several share
			// the name, which one comes back depends on the search order.
			return insecureResourceService.SearchChildResources(parentId, new ResourceNameFilter(resourceName)).FirstOrDefault();
		}

		public static Maybe<T> TryGetResource<T>(this IInsecureResourceService insecureResourceService, Guid resourceId) where T : Resource
		{
			// An id with no stored resource (the provider answers null) or a resource of another
			// type gives None.
			return (insecureResourceService.GetResourceForRead(resourceId) as T).Maybe();
		}

		public static IEnumerable<Resource> GetDependentResourcesDerivingFromType(this IInsecureResourceService insecureResourceService, OrganizationId organizationId, Guid resourceId, bool recursive, Type baseType)
		{
			// DerivedResourceTypesFilter keeps subclasses of baseType as well, unlike the
			// exact-type CachedResourceTypeFilter.
			return insecureResourceService.GetDependentResources(organizationId, resourceId, recursive, new DerivedResourceTypesFilter(baseType));
		}

		public static IEnumerable<ResourceProperties> SearchChildResourcePropertiesDerivingFromType<T>(this IInsecureResourceService insecureResourceService, Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
			return insecureResourceService.SearchChildResourceProperties(parentResourceId, [.. searchFilters, new DerivedResourceTypesFilter(typeof (T))]);
		}
	
		/// <summary>
		/// The resource and the stored resources its values reference (through every level); references whose
		/// resource is gone are left out, and an unknown id gives none.
		/// </summary>
		public static IEnumerable<Guid> GetValueReferences(this IInsecureResourceService insecureResourceService, Guid resourceId)
		{
			var resource = insecureResourceService.GetResourceForWrite(resourceId);
			if (resource == null)
				return [];
			return resource.GetPersistedReferences(recursive: true)
				.Where(r => r.ResourceForWrite != null)
				.Select(r => r.Id)
				.Prepend(resource.Id)
				.Distinct();
		}
}
}
