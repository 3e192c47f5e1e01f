/*
 * Supplies the filters for a dashboard cell set for one catalog: the resource's stored filters
 * merged with its slicers, plus a filter built from the current cell selection. The selection
 * filter is added only when something is selected and the resource's connection targets that
 * catalog. Diagnostics go to both the stored filters and the slicers.
 */
using System.Collections.Generic;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Presentation.CellSets;
using GarmeFen.Resources.CellSets;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls
{
    public class CellSetDashboardCellFilterProvider : IFilterProvider
    {
        private CellSetResource _cellSetResource;
        private ICellSetViewState _cellSetViewState;

        public CellSetDashboardCellFilterProvider( CellSetResource cellSetResource, ICellSetViewState cellSetViewState )
        {
            this._cellSetResource = cellSetResource;
            this._cellSetViewState = cellSetViewState;
        }

        public IEnumerable<IFilter> FilterComponentsForCatalog( string catalog )
        {
            // CellSetResource.FiltersAndSlicers merges the two sources, and each use of
            // SlicerFilterProvider builds a new provider.
            foreach ( IFilter filterComponent in CellSetResource.FiltersAndSlicers<IFilter>( this._cellSetResource.Filters.FilterComponentsForCatalog( catalog ), this.SlicerFilterProvider.FilterComponentsForCatalog( catalog ) ) )
                yield return filterComponent;

            // Because this is an iterator, the view-state snapshot is taken only when enumeration
            // reaches this point. A catalog that differs from the connection's DatabaseName gets
            // no selection filter.
            if ( this._cellSetViewState.Selections.AnythingSelected && this._cellSetResource.Connection.DatabaseName == catalog )
                yield return new CellSelectionFilter( this._cellSetViewState.Selections, this._cellSetViewState.GetSnapshot(), this._cellSetResource.Query, this._cellSetResource.Connection );
        }

        public void RunDiagnostics( ICubeConnectionInfo connection )
        {
            this._cellSetResource.Filters.RunDiagnostics( connection );
            this.SlicerFilterProvider.RunDiagnostics( connection );
        }

        /// <summary>
        /// Connections are passed as a delegate, so they are read each time the provider invokes
        /// it, not when the provider is built.
        /// </summary>
        private SlicerFilterProvider SlicerFilterProvider => new( this._cellSetResource.Slicers, () => this._cellSetResource.Connections );
    }
}
