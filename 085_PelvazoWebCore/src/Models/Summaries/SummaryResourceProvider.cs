using GarmeFen.Core.Persistence.SearchFilters;
using GarmeFen.Core.Resources;

namespace Pelvazo.Web.Core.Models.Summaries;

public static class SummaryResourceProvider
{
    /// <summary>
    /// Returns every descendant of the given type below the parent; the filter narrows the search,
    /// and OfType keeps the result type-safe.
    /// </summary>
    public static IReadOnlyCollection<T> GetSubResources<T>(
        this ISummaryResourceProvider resourceProvider, 
        Guid parentResourceId)
        where T : Resource
    {
        return resourceProvider
            .SearchDescendantResources(parentResourceId, new CachedResourceTypeFilter<T>())
            .OfType<T>()
            .ToList();
    }
}
