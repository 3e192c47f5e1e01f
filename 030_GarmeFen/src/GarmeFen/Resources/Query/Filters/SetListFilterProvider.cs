/*
 * Serves fixed set lists as filters for the one catalog named by the connection they were built
 * with, and returns nothing for any other catalog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources.DataSources;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;
using Pelvazo.Serialization;

namespace GarmeFen.Resources.Query.Filters
{
  [Serializable]
  public class SetListFilterProvider : IFilterProvider
  {
    private readonly IEnumerable<SetList> _setLists;
    private readonly string? _catalog;

    public SetListFilterProvider(IEnumerable<SetList> setLists, IDatabaseConnectionInfo? connection)
    {
      _setLists = setLists;
      // A null connection stores string.Empty, which is then compared like any other catalog name.
      _catalog = connection != null ? connection.DatabaseName : string.Empty;
    }

    public SetListFilterProvider(SetList setList, IDatabaseConnectionInfo? connection)
      : this(setList.ToEnumerable(), connection)
    {
    }

    /// <summary>
    /// Overridable hook that chooses the set lists for a catalog; FilterComponentsForCatalog wraps
    /// each list it returns in a SetListFilter.
    /// </summary>
    protected virtual IEnumerable<SetList> SetsForCatalog(string catalog)
    {
      if (_catalog != catalog)
        return Enumerable.Empty<SetList>();
      return _setLists;
    }

    public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
    {
      return SetsForCatalog(catalog).Select(s => new SetListFilter(s));
    }

    public void RunDiagnostics(ICubeConnectionInfo connection)
    {
    }
  }
}
