/*
 * Adapts an IDisconnectedResourceProvider to ISummaryResourceProvider, so the same
 * summary-building code can read resources from a disconnected set instead of the live store; each
 * method passes its arguments straight through and returns the result unchanged.
 */
using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries;

public class DisconnectedSummaryResourceProvider : ISummaryResourceProvider
{
    /// <summary>
    /// Every lookup, including filtered searches, is answered by this provider; the class keeps no
    /// state of its own.
    /// </summary>
    private readonly IDisconnectedResourceProvider _disconnectedResourceProvider;

    public DisconnectedSummaryResourceProvider(IDisconnectedResourceProvider disconnectedResourceProvider)
    {
        _disconnectedResourceProvider = disconnectedResourceProvider;
    }

    public IEnumerable<Resource> SearchChildResources(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return _disconnectedResourceProvider.SearchChildResources(parentResourceId, searchFilters);
    }

    public IEnumerable<Resource> SearchDescendantResources(Guid parentResourceId,
        params ISearchFilter[] searchFilters)
    {
        return _disconnectedResourceProvider.SearchDescendantResources(parentResourceId, searchFilters);
    }

    public Resource GetResource(Guid resourceId)
    {
        return _disconnectedResourceProvider.GetResource(resourceId);
    }
}
