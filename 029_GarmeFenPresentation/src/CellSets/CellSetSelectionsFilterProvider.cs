/*
 * Supplies a single cell-selection filter for the view state's resource, but only when asked for
 * the catalog matching its connection's database name. Other catalogs get nothing.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Query.Filters;

namespace GarmeFen.Presentation.CellSets;

public class CellSetSelectionsFilterProvider(GarmeFen.Presentation.CellSets.ICellSetViewState viewState) : Pelvazo.Query.Filters.IFilterProvider
{
    private readonly ICellSetViewState _viewState = viewState;

    public IEnumerable<Pelvazo.Query.Filters.IFilter> FilterComponentsForCatalog(string catalog)
    {
        // A null connection yields a null name, which matches only a null catalog. Because this is
        // an iterator, the selections and snapshot are read when the sequence is enumerated.
        if (((IDatabaseConnectionInfo)((Pelvazo.Query.OlapResource)_viewState.ResourceInstance).Connection)?.DatabaseName == catalog)
            yield return new CellSelectionFilter(_viewState.Selections, _viewState.GetSnapshot(), _viewState.ResourceInstance.Query, ((Pelvazo.Query.OlapResource)_viewState.ResourceInstance).Connection);
    }

    public void RunDiagnostics(ICubeConnectionInfo connection)
    {
    }
}
