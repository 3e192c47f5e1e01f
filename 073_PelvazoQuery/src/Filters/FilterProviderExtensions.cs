using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Query.QueryParts;

namespace Pelvazo.Query.Filters;

public static class FilterProviderExtensions
{
    /// <summary>
    /// Turns each filter the provider lists for the catalog into its Sets, as a deferred Select
    /// over the provider's sequence.
    /// </summary>
    public static IEnumerable<SetList> GetFiltersApplicableToCatalog(this IFilterProvider filterProvider, string catalog) 
        => from filter in filterProvider.FilterComponentsForCatalog(catalog)
           select filter.Sets;
}
