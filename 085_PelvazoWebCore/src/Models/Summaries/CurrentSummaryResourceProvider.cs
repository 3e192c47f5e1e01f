/*
 * Adapts an IContextualResourceService to ISummaryResourceProvider so summary building reads live
 * resources; each method forwards its arguments unchanged and returns the service's result, with
 * no caching or filtering of its own.
 */
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries;

public class CurrentSummaryResourceProvider : ISummaryResourceProvider
{
    /// <summary>
    /// PersistedResourceSummaryBuilder supplies this as a UserResourceService bound to the current
    /// user.
    /// </summary>
    private readonly IContextualResourceService _resourceService;

    public CurrentSummaryResourceProvider(IContextualResourceService resourceService)
    {
        _resourceService = resourceService;
    }

    public IEnumerable<Resource> SearchChildResources(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return _resourceService.SearchChildResources(parentResourceId, searchFilters);
    }

    public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return _resourceService.SearchDescendantResources(parentResourceId, searchFilters);
    }

    public Resource GetResource(Guid resourceId)
    {
        return _resourceService.GetResourceForRead(resourceId);
    }
}
