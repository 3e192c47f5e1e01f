/*
 * Declares the resource service contract keyed by ResourceId: an existence check, read and write
 * lookups, and a dependents query. The dependent-resources overload is hidden from editor
 * completion by EditorBrowsable(Never).
 */
using System.ComponentModel;
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Security;

namespace GarmeFen.Core.Resources;

public interface IContextualResourceService
{
    bool ResourceExists(ResourceId resourceId);
    Resource GetResourceForWrite(ResourceId resourceId);
    Resource GetResourceForRead(ResourceId resourceId);

    IEnumerable<ResourceProperties> GetDependentResourceProperties(OrganizationId organizationId, ResourceId resourceId, bool recursive);
    
    [EditorBrowsable(EditorBrowsableState.Never)] 
    IEnumerable<Resource> GetDependentResources(OrganizationId organizationId, ResourceId resourceId, bool recursive, params ISearchFilter[] searchFilters);
}
