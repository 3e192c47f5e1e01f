using System;
using System.Collections.Generic;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
        /// <summary>
        /// A resource service whose name marks it as lacking security checks.
        /// </summary>
        public interface IInsecureResourceService : IContextualResourceService, IResourcePropertiesProvider
    {
        /// <summary>
        /// Get all dependant ResourceProperties for given Resource
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="resourceId"></param>
        /// <param name="recursive"></param>
        /// <returns></returns>
        IEnumerable<ResourceProperties> GetDependentResourceProperties(
            OrganizationId organizationId, Guid resourceId, bool recursive);

        /// <summary>
        /// Get all dependant Resources for given Resource
        /// </summary>
        /// <param name="organizationId"></param>
        /// <param name="resourceId"></param>
        /// <param name="recursive"></param>
        /// <param name="searchFilters"></param>
        /// <returns></returns>
        IEnumerable<Resource> GetDependentResources(OrganizationId organizationId, Guid resourceId, bool recursive, params ISearchFilter[] searchFilters);

        /// <summary>
        /// Check if resource exists regardless of whether it is deleted or not
        /// </summary>
        bool ResourceExists(Guid resourceId);
    }
}
