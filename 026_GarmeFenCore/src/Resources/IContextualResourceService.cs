using System;
using System.Collections.Generic;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    /// <summary>
    /// Resource access for the current context, with reads and writes requested separately.
    /// </summary>
    public interface IContextualResourceService : IResourcePropertiesProvider
    {
        Resource GetResourceForRead(Guid resourceId);

        /// <summary>
        /// Requests the resource for writing, not just reading.
        /// </summary>
        Resource GetResourceForWrite(Guid resourceId);

        /// <summary>
        /// Get child ResourceProperties for given parent Resource
        /// </summary>
        /// <param name="parentResourceId"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId,
            params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get child Resources for given parent
        /// </summary>
        /// <param name="parentResourceId"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<Resource> SearchChildResources(Guid parentResourceId,
            params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get all descendents ResourceProperties for given Resource
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid resourceId,
            params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get all descendents Resources for given Resource
        /// </summary>
        /// <param name="resourceId"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<Resource> SearchDescendantResources(Guid resourceId,
            params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get all ResourceProperties
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<ResourceProperties> SearchAllResourceProperties(OrganizationId organizationId,
            params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get all Resources
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<Resource> SearchAllResources(OrganizationId organizationId,
            params ISearchFilter[] searchFilters);
    }
}
