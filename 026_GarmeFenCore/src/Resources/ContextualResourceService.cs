/*
 * Extension methods that narrow an IContextualResourceService's untyped results to a requested
 * resource type. Single fetches go through ToSpecificType, which turns a NullResource into
 * BrokenResourceException and a resource of the wrong type into InvalidResourceTypeException.
 * Searches add a CachedResourceTypeFilter for the type after any caller filters, and the resource
 * searches cast each result to that type.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	public static class ContextualResourceService
	{
		public static T GetForWrite<T>(this IContextualResourceService resourceService, Guid resourceId) where T : Resource
		{
			return resourceService.GetResourceForWrite(resourceId).ToSpecificType<T>();
		}

		public static T GetForRead<T>(this IContextualResourceService resourceService, Guid resourceId) where T : Resource
		{
			return resourceService.GetResourceForRead(resourceId).ToSpecificType<T>();
		}

		public static IEnumerable<T> SearchDescendantResourcesOfType<T>(this IContextualResourceService resourceService,
			Guid parentResourceId)
		{
			ISearchFilter typeFilter = new CachedResourceTypeFilter<T>();
			// Cast is lazy, so a result that is not a T throws InvalidCastException only when the
			// sequence is enumerated.
			return resourceService.SearchDescendantResources(parentResourceId, typeFilter).Cast<T>();
		}

		public static IEnumerable<ResourceProperties> SearchChildResourcesPropertiesOfType<T>(
			this IContextualResourceService resourceService, Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
			return resourceService.SearchChildResourceProperties(parentResourceId, [.. searchFilters, new CachedResourceTypeFilter<T>()]);
		}

		public static IEnumerable<T> SearchChildResourcesOfType<T>(this IContextualResourceService resourceService,
			Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
			return resourceService.SearchChildResources(parentResourceId, [.. searchFilters, new CachedResourceTypeFilter<T>()]).Cast<T>();
		}

		public static IEnumerable<ResourceProperties> SearchAllResourcePropertiesOfType<T>(this IContextualResourceService resourceService, OrganizationId organizationId, params ISearchFilter[] searchFilters)
		{
			return resourceService.SearchAllResourceProperties(organizationId, [.. searchFilters, new CachedResourceTypeFilter<T>()]);
		}

		[return: NotNullIfNotNull(nameof(resource))]
		private static T? ToSpecificType<T>(this Resource? resource) where T : Resource
		{
			// This check runs before the cast, so a NullResource always raises
			// BrokenResourceException, whatever T is.
			if (resource is NullResource)
			{
				throw new BrokenResourceException();
			}

			var t = resource as T;
			// A null resource passes through as null, and only a non-null resource that is not a T
			// throws.
			if (resource != null && t == null)
			{
				throw new InvalidResourceTypeException(resource.Id, typeof (T), resource.GetType());
			}

			return t;
		}
	}
}
