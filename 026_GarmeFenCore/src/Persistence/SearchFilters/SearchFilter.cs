/*
 * Extension helpers that join two filters with OR and test one resource against a whole list of
 * filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using GarmeFen.Core.Resources;

namespace GarmeFen.Core.Persistence.SearchFilters;

public static class SearchFilter
{
  public static ISearchFilter Or(this ISearchFilter left, ISearchFilter right) => new SearchFilterOr(left, right);

  public static bool AllFiltersMatchResource(this IEnumerable<ISearchFilter> searchFilters, ResourceProperties? resourceProperties,
    Func<XElement> getSearchMetadata)
  {
    // Wrapping the loader makes it run at most once for all filters, and not at all if no filter
    // asks for metadata.
    var lazySearchMetadata = new Lazy<XElement>(getSearchMetadata);
    // A null resource never matches; an empty filter list matches any non-null resource.
    return resourceProperties is not null
      && searchFilters.All(filter => filter.ResourceMatchesFilter(resourceProperties, () => lazySearchMetadata.Value));
  }
}
