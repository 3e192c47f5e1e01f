using System;
using System.Collections.Generic;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence
{
    /// <summary>
    /// Read access to stored resources and their properties, by id, by parent or across a whole
    /// organization.
    /// </summary>
    public interface IResourceProvider
    {
        /// <summary>
        /// This provider does not state what is returned for an id that does not exist.
        /// </summary>
        Resource GetResource(Guid resourceId);

        ResourceProperties GetResourceProperties(Guid resourceId);

        /// <summary>
        /// Get Descendant Resource Properties by ParentId
        /// </summary>
        /// <param name="parentResourceId">The Resource to search children for</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>Resources found or an empty list</returns>
        IEnumerable<ResourceProperties> SearchChildResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Unfiltered children only; use SearchDescendantResources to reach deeper levels.
        /// </summary>
        IEnumerable<Resource> GetChildResources(Guid parentResourceId);

        IEnumerable<Resource> SearchChildResources(Guid parentResourceId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get Descendant Resources by ParentId
        /// </summary>
        /// <param name="parentResourceId">The Resource to search children for</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>Resources found or an empty list</returns>
        IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get Descendant Resource Properties by ParentId
        /// </summary>
        /// <param name="parentResourceId">The Resource to search children for</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>ResourceProperties found or an empty list</returns>
        IEnumerable<ResourceProperties> SearchDescendantResourceProperties(Guid parentResourceId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get all Resources for given organization
        /// </summary>
        /// <param name="organizationId">Organization identifier</param>
        /// <param name="logLevel">Log level</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>Resources found or an empty list</returns>
        IEnumerable<Resource> SearchAllResources(Guid organizationId, PersistenceLogLevel logLevel, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Get all Resource Properties for given organization
        /// </summary>
        /// <param name="organizationId">Organization identifier</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>Resources found or an empty list</returns>
        IEnumerable<ResourceProperties> SearchAllResourceProperties(Guid organizationId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Returns all unique resource tags
        /// </summary>
        /// <param name="rootResourceId">Root resource identifier</param>
        /// <param name="searchFilters">Properties to narrow search by</param>
        /// <returns>Tags found or an empty list</returns>
        IEnumerable<string> ResourceTags(Guid rootResourceId, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Existence check by id that avoids loading the resource.
        /// </summary>
        bool ResourceExists(Guid resourceId);
    }
}
