/*
 * Turns the measure groups used by the resources in a dashboard's cells into filters. For a
 * catalog, MeasureGroupFilterBuilder gathers the groups those resources use through connections to
 * that catalog. Each resulting set list becomes a Dashboard-precedence StaticFilter, giving at
 * most one filter and none when no group is found.
 */
using System.Collections.Generic;
using System.Linq;

using GarmeFen.Core.Resources;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Query;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;
using Pelvazo.Query.QueryParts;

namespace GarmeFen.Resources.Query.Filters
{
  public class DashboardMeasureGroupsFilterProvider : IFilterProvider
  {
    private Dashboard _dashboard;

    public DashboardMeasureGroupsFilterProvider(Dashboard dashboard)
    {
      _dashboard = dashboard;
    }

    public void RunDiagnostics(ICubeConnectionInfo connection)
    {
    }

    public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
    {
      var resources = _dashboard.CellInformation.Values.Select(c => c.Resource);
      var measureGroupSetLists = new MeasureGroupFilterBuilder().GetMeasureGroupsApplicableToCatalog(resources, catalog);
      return measureGroupSetLists.Select(mg => new StaticFilter(FilterPrecedenceType.Dashboard, mg));
    }
  }
}
