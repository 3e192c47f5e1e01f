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

    /// <summary>
    /// The nearest resource of the given type above the resource, read through the provider parent
    /// by parent; null when no ascendant has that type.
    /// </summary>
    public static T GetAscendantResource<T>(
        this ISummaryResourceProvider resourceProvider,
        Resource resource)
        where T : Resource
    {
        for (var parent = resourceProvider.GetResource(resource.ParentId);
             parent != null;
             parent = resourceProvider.GetResource(parent.ParentId))
        {
            if (parent is T ascendant)
            {
                return ascendant;
            }
        }

        return null;
    }
}
