/*
 * Joins several filter providers into one provider and stamps every filter they yield with this
 * group's id through the filter's VisibilityGroup setter.
 */
namespace GarmeFen.Resources.Query.Filters;

using System;
using System.Linq;
using System.Collections.Generic;
using Pelvazo.Query.Filters;
using static Pelvazo.Collections.CollectionExtensions;

public class FilterProviderVisibilityGroup : IFilterProvider
{
  private Guid _id;
  private readonly IReadOnlyCollection<IFilterProvider> _filterProviders;

  public FilterProviderVisibilityGroup(Guid groupId, params IFilterProvider[] filterProviders)
  {
    _id = groupId;
    _filterProviders = filterProviders;
  }

  public void RunDiagnostics(GarmeFen.Core.Resources.DataSources.ICubeConnectionInfo connection)
  {
    _filterProviders.ForEach(p => p.RunDiagnostics(connection));
  }

  /// <summary>
  /// The stamping happens lazily during enumeration, so filters are only tagged once the result is
  /// iterated, and each new enumeration asks the providers again.
  /// </summary>
  public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog) => _filterProviders
    .SelectMany(p => p.FilterComponentsForCatalog(catalog))
    .Select(c =>
    {
      c.VisibilityGroup = _id;
      return c;
    });

  public IReadOnlyCollection<IFilterProvider> InnerProviders => _filterProviders;
}
