using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Query.Filters
{
  /// <summary>
  /// Used on the portal to merge a dashboard filter's filter providers with a dashboard cell's filter providers.
  /// </summary>
  [Serializable]
  public class PassThroughFilterProvider : IFilterProvider
  {
    private readonly IFilterable _filterable;

    /// <summary>
    /// Reads FilterProviders from the filterable on every call, so providers added later are
    /// included.
    /// </summary>
    public PassThroughFilterProvider(IFilterable filterable)
    {
      _filterable = filterable;
    }

    public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
    {
      return _filterable.FilterProviders.SelectMany(p => p.FilterComponentsForCatalog(catalog));
    }

    public void RunDiagnostics(ICubeConnectionInfo connection)
    {
      _filterable.FilterProviders.ForEach(p => p.RunDiagnostics(connection));
    }
  }
}
