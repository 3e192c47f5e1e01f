using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence
{
	/// <summary>
	/// Provides resource provider system resource implementation.
	/// </summary>
    public class NullSystemResourceProvider : ISystemResourceProvider, IResourcePropertiesProvider
	{
		/// <summary>
		/// Private, so instances come only through Instance.
		/// </summary>
		private NullSystemResourceProvider()
		{
		}

		/// <summary>
		/// Lazily created and shared.
		/// </summary>
		private static NullSystemResourceProvider _instance;
		/// <summary>
		/// Gets an instance.
		/// </summary>
		public static NullSystemResourceProvider Instance
		{
			// Not thread-safe. A race may build a second instance, which behaves the same.
			get
			{
				// Assigns only while _instance is still null.
				return _instance ?? (_instance = new NullSystemResourceProvider());
			}
		}

		/// <summary>
		/// Returns a Resource for the supplied id.
		/// </summary>
		public Resource GetResource(Guid resourceId)
		{
			// Null means no such system resource.
			return null;
		}

		/// <summary>
		/// Returns the ResourceProperties for the supplied id.
		/// </summary>
		public ResourceProperties GetResourceProperties(Guid resourceId)
		{
			// Null means no such properties.
			return null;
		}

		/// <summary>
		/// Searches the resource properties for those whose ParentResourceId matches the supplied ParentResourceID
		/// </summary>
		public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
            // Unlike the other null providers, this returns null rather than an empty sequence.
            // Callers that enumerate the result without a null check will throw
            // NullReferenceException.
            return null;
		}

		/// <summary>
		/// Gets the child resources.
		/// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <returns></returns>
		public IEnumerable<Resource> GetChildResources(Guid parentResourceId)
		{
            // Returns null, not empty; check for null before a foreach.
            return null;
		}

		/// <summary>
		/// Searches the child resources.
		/// </summary>
        /// <param name="parentResourceId">The parent resource id.</param>
        /// <param name="searchFilters">The search filters.</param>
        /// <returns></returns>
		public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
            // Returns null, not empty.
            return null;
		}

		/// <summary>
		/// Gets all child and grandchild resources
		/// </summary>
		public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
            // Returns null, not empty.
            return null;
		}

		/// <summary>
		/// Gets all child and grandchild ResourceProperties
		/// </summary>
		public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
		{
            // Returns null, not empty.
            return null;
		}

		/// <summary>
		/// Gets all of the non system resources of an organization
		/// </summary>
        public IEnumerable<Resource> SearchAllResources(Guid organizationId, params ISearchFilter[] searchFilters)
		{
			// These two organization-wide searches return empty sequences, unlike the null results
			// of the methods above.
			return Enumerable.Empty<Resource>();
		}

		/// <summary>
		/// Gets all of the non system resource properties of an organization
		/// </summary>
		public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters)
		{
			// Empty, never null.
			return Enumerable.Empty<ResourceProperties>();
		}

		/// <summary>
		/// Determines whether a resource with a given resource id exists
		/// </summary>
		/// <param name="resourceId">The resource id.</param>
		/// <returns></returns>
		public bool ResourceExists(Guid resourceId)
		{
			// Nothing exists in this provider.
			return false;
		}

		/// <summary>
		/// Determines whether a given resource id is a system only resource id.
		/// </summary>
		/// <param name="resourceId">The resource id.</param>
		/// <returns></returns>
		public bool IsSystemOnly(Guid resourceId)
		{
			// No id is treated as system-only.
			return false;
		}
	}
}
