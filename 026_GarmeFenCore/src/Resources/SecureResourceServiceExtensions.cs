using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
	/// <summary>
	/// Each method appends one type filter to the caller's filters and passes them on; the caller's
	/// array is never changed, because Append builds a new sequence.
	/// </summary>
	public static class SecureResourceServiceExtensions
	{
		#region Search for Resources of Type

		/// <summary>
		///    Searches all resources with similar filter builder conditions as 
		///    <see cref="SearchAllResources" />
		///    but adds additional filters to search criteria:
		///    - <see cref="CachedResourceTypeFilter{T}" />
		/// </summary>
		public static IEnumerable<T> SearchAllResourcesOfType<T>(
			this ISecureResourceService secureResourceService,
			OrganizationId organizationId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			// The type filter goes last, after the caller's filters, so it narrows every search
			// whatever else was passed; an empty params array still yields a search on type alone.
			ISearchFilter cachedResourceTypeFilter = new CachedResourceTypeFilter<T>();
			// OfType silently drops results that are not T, so a mismatch between the type filter
			// and the returned objects shows up as missing items, not as an error.
			return secureResourceService.SearchAllResources(organizationId, principal, searchFilters.Append(cachedResourceTypeFilter).ToArray()).OfType<T>();
		}

		/// <summary>
		///    Searches resources having the specified parent with similar filter
		///    builder conditions as <see cref="SearchChildResources" />
		///    but adds additional filters to search criteria:
		///    - <see cref="CachedResourceTypeFilter{T}" />
		/// </summary>
		public static IEnumerable<T> SearchChildResourcesOfType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			ISearchFilter cachedResourceTypeFilter = new CachedResourceTypeFilter<T>();
			return secureResourceService.SearchChildResources(parentResourceId, principal, searchFilters.Append(cachedResourceTypeFilter).ToArray()).OfType<T>();
		}

		/// <summary>
		///    Searches resources properties from resources having the specified
		///    parent with similar filter builder conditions as
		///    <see cref="SearchChildResourceProperties" />
		///    but adds additional filters to search criteria:
		///    - <see cref="CachedResourceTypeFilter{T}" />
		/// </summary>
		public static IEnumerable<ResourceProperties> SearchChildResourcePropertiesOfType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			ISearchFilter cachedResourceTypeFilter = new CachedResourceTypeFilter<T>();
			return secureResourceService.SearchChildResourceProperties(parentResourceId, principal, searchFilters.Append(cachedResourceTypeFilter).ToArray());
		}

		/// <summary>
		///    Searches resources properties from resources having the specified
		///    parent with similar filter builder conditions as
		///    <see cref="SearchChildResourceProperties" />
		///    but adds additional filters to search criteria:
		///    - <see cref="DerivedResourceTypesFilter" />
		/// </summary>
		public static IEnumerable<ResourceProperties> SearchChildResourcePropertiesDerivingFromType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			// Unlike the OfType variants, this filter takes the runtime type, so resources of
			// subclasses of T are included too.
			ISearchFilter derivedResourceTypesFilter = new DerivedResourceTypesFilter(typeof(T));
			return secureResourceService.SearchChildResourceProperties(parentResourceId, principal, searchFilters.Append(derivedResourceTypesFilter).ToArray());
		}

		/// <summary>
		///    Searches descendant resources having the specified parent with similar filter
		///    builder conditions as <see cref="SearchDescendantResources" />
		///    but adds additional filters to search criteria:
		///    - <see cref="CachedResourceTypeFilter{T}" />
		/// </summary>
		public static IEnumerable<T> SearchDescendantResourcesOfType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			ISearchFilter cachedResourceTypeFilter = new CachedResourceTypeFilter<T>();
			// Cast, unlike OfType in the methods above, throws InvalidCastException if any
			// returned resource is not a T, and it does so lazily during enumeration, not at this
			// call.
			return secureResourceService.SearchDescendantResources(parentResourceId, principal, searchFilters.Append(cachedResourceTypeFilter).ToArray()).Cast<T>();
		}

		/// <summary>
		///    Searches descendant resources properties from resources having the specified
		///    parent with similar filter builder conditions as
		///    <see cref="SearchDescendantResourceProperties" />
		///    but adds additional filters to search criteria:
		///    - <see cref="CachedResourceTypeFilter{T}" />
		/// </summary>
		public static IEnumerable<ResourceProperties> SearchDescendantResourcePropertiesOfType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			ISearchFilter cachedResourceTypeFilter = new CachedResourceTypeFilter<T>();
			return secureResourceService.SearchDescendantResourceProperties(parentResourceId, principal, searchFilters.Append(cachedResourceTypeFilter).ToArray());
		}

		/// <summary>
		///    Searches descendant resources having the specified parent with similar filter
		///    builder conditions as <see cref="SearchDescendantResources" />
		///    but adds additional filters to search criteria:
		///    - <see cref="DerivedResourceTypesFilter" />
		/// </summary>
		public static IEnumerable<T> SearchDescendantResourcesDerivingFromType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			ISearchFilter derivedResourceTypesFilter = new DerivedResourceTypesFilter(typeof(T));
			// Cast throws during enumeration if a derived-type result cannot be cast to T.
			return secureResourceService.SearchDescendantResources(parentResourceId, principal, searchFilters.Append(derivedResourceTypesFilter).ToArray()).Cast<T>();
		}

		/// <summary>
		///    Searches descendant resources properties from resources having the specified
		///    parent with similar filter builder conditions as
		///    <see cref="SearchDescendantResourceProperties" />
		///    but adds additional filters to search criteria:
		///    - <see cref="DerivedResourceTypesFilter" />
		/// </summary>
		public static IEnumerable<ResourceProperties> SearchDescendantResourcePropertiesDerivingFromType<T>(
			this ISecureResourceService secureResourceService,
			Guid parentResourceId,
			SecurityPrincipal principal,
			params ISearchFilter[] searchFilters)
		{
			ISearchFilter derivedResourceTypesFilter = new DerivedResourceTypesFilter(typeof(T));
			return secureResourceService.SearchDescendantResourceProperties(parentResourceId, principal, searchFilters.Append(derivedResourceTypesFilter).ToArray());
		}

		#endregion Search for Resources of Type
	}
}
