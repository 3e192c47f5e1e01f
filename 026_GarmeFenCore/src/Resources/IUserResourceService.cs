/*
 * Combines IContextualResourceService and IResourcePropertiesProvider with no principal parameter.
 * It lists root folder properties for an organization, filtered by IncludeRootFolders flags that
 * default to All, searches visible resources or properties across an organization, checks
 * existence by id, and lists tags under a root.
 */
using System.Collections.Generic;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources
{
    public interface IUserResourceService : IContextualResourceService, IResourcePropertiesProvider
    {
        IEnumerable<ResourceProperties> GetRootResourceProperties(Organization organization, IncludeRootFolders include = IncludeRootFolders.All);
        IEnumerable<ResourceProperties> SearchAllVisibleResourceProperties(OrganizationId organizationId, params ISearchFilter[] searchFilters);
        IEnumerable<Resource> SearchAllVisibleResources(OrganizationId organizationId, params ISearchFilter[] searchFilters);
        bool ResourceExists(System.Guid resourceId);
        IEnumerable<string> ResourceTags(System.Guid rootResourceId);
    }
}
