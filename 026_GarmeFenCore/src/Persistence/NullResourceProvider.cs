using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Provides resource provider implmentation returns empty collections if there are none available.
    /// </summary>
    public class NullResourceProvider : IResourceProvider
    {
        /// <summary>
        /// Private constructor.
        /// </summary>
        private NullResourceProvider()
        {
        }

        /// <summary>
        /// Lazily created singleton that holds no state.
        /// </summary>
        private static NullResourceProvider _instance;
        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static NullResourceProvider Instance
        {
            // Not synchronized; a race can build a second instance, which is harmless because
            // instances are interchangeable.
            get
            {
                // The ?? assigns only while _instance is still null.
                return _instance ?? (_instance = new NullResourceProvider());
            }
        }

        /// <summary>
        /// Returns a Resource for the supplied id.
        /// </summary>
        /// <paramname="resourceId">The resource id.</param>
        /// <returns></returns>
        public Resource GetResource(Guid resourceId)
        {
            // Null means the resource was not found.
            return null;
        }

        /// <summary>
        /// Returns the ResourceProperties for the supplied id.
        /// </summary>
        /// <paramname="resourceId">The resource id.</param>
        /// <returns></returns>
        public ResourceProperties GetResourceProperties(Guid resourceId)
        {
            // Null means the properties were not found.
            return null;
        }

        /// <summary>
        /// Searches the resource properties for those whose ParentResourceId matches the supplied ParentResourceId.
        /// </summary>
        /// <paramname="parentResourceId">The parent resource id.</param>
        /// <paramname="searchFilters">The search filters.</param>
        /// <returns>
        /// A collection of resource properties whose ParentResourceId is the same as the ParentId
        /// of the supplied resource properties.
        /// </returns>
        public IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Enumerable.Empty returns a cached empty sequence for each element type.
            return Enumerable.Empty<ResourceProperties>();
        }

        /// <summary>
        /// Gets the child resources.
        /// </summary>
        /// <paramname="parentResourceId">The parent resource id.</param>
        /// <returns></returns>
        public IEnumerable<Resource> GetChildResources(Guid parentResourceId)
        {
            // Empty, never null, for any parent id.
            return Enumerable.Empty<Resource>();
        }

        /// <summary>
        /// Searches the child resources.
        /// </summary>
        /// <paramname="parentResourceId">The parent resource id.</param>
        /// <paramname="searchFilters">The search filters.</param>
        /// <returns></returns>
        public IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // The filters are ignored.
            return Enumerable.Empty<Resource>();
        }

        /// <summary>
        /// Gets all child and grandchild resources
        /// </summary>
        /// <paramname="parentResourceId">The ParentResourceId</param>
        /// <paramname="searchFilters">Filters to filter the child resources further</param>
        /// <returns>All child and grandchild resources</returns>
        public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // No descendants are returned at any depth.
            return Enumerable.Empty<Resource>();
        }

        /// <summary>
        /// Gets all child and grandchild ResourceProperties
        /// </summary>
        /// <paramname="parentResourceId">The ParentResourceId</param>
        /// <paramname="searchFilters">Filters to filter the child resource properties further</param>
        /// <returns>
        /// All child and grandchild ResourceProperties
        /// </returns>
        public IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters)
        {
            // Empty for every parent and every set of filters.
            return Enumerable.Empty<ResourceProperties>();
        }

        /// <summary>
        /// Gets all of the non system resources of an organization
        /// </summary>
        /// <paramname="organizationId">The organization id.</param>
        /// <paramname="logLevel">The log level.</param>
        /// <paramname="searchFilters">The search filters.</param>
        /// <returns>
        /// Returns all resources for a particular org when filtering for the resource type of "Organization"  or
        /// a Resource restircted to certain datasources the org can access
        /// </returns>
        public IEnumerable<Resource> SearchAllResources(Guid organizationId, PersistenceLogLevel logLevel, params ISearchFilter[] searchFilters)
        {
            // The logLevel is ignored.
            return Enumerable.Empty<Resource>();
        }

        /// <summary>
        /// Gets all of the non system resource properties of an organization
        /// </summary>
        /// <paramname="organizationId">The organization id.</param>
        /// <paramname="searchFilters">The search filters.</param>
        /// <returns>
        /// Returns all resource properties for a particular org when filtering for
        /// the resource type of "organization"
        /// </returns>
        public IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters)
        {
            // Empty for every organization.
            return Enumerable.Empty<ResourceProperties>();
        }

        /// <summary>
        /// Searches for all tags in a  list of defined by the type of resource being search for.
        /// <para>
        /// The defined type prefix is redefined within the ResourceTag constructor.
        /// </para>
        /// </summary>
        /// <paramname="rootResourceId">The root resource id.</param>
        /// <paramname="searchFilters">The search filters.</param>
        /// Search filters are supplied by Global Filter Extensions which are redefined within the base resource deserializer.
        /// <returns>List of resource tags for a given root resource in the organization</returns>
        public IEnumerable<string> ResourceTags(Guid rootResourceId, params ISearchFilter[] searchFilters)
        {
            // Empty sequence of tags, never null.
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Determines whether a resource with a given resource id exists
        /// </summary>
        /// <paramname="resourceId">The resource id.</param>
        /// <returns></returns>
        public bool ResourceExists(Guid resourceId)
        {
            // Matches GetResource, which returns null for the same id.
            return false;
        }
    }
}
