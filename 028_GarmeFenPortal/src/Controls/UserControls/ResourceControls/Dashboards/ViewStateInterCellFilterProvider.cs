/*
 * Supplies the filter providers for one sliced dashboard cell from saved cell view state instead
 * of live controllers. The dashboard and the sliced cell id go to the base class. The override is
 * called with a slicer cell's instance id. It looks up that cell's view state and checks its
 * resource separately against cell sets and slicers. For each type that matches, it yields a
 * provider built from that resource.
 */
namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    using System;
    using System.Collections.Generic;

    using GarmeFen.Core.Resources.DataSources;
    using GarmeFen.Portal.ViewStates;
    using GarmeFen.Resources.CellSets;
    using GarmeFen.Resources.DataSources;
    using GarmeFen.Resources.Dashboards;
    using GarmeFen.Resources.Slicers;
    using Pelvazo.Collections;
    using Pelvazo.Query.Filters;

    internal class ViewStateInterCellFilterProvider : InterCellFilterProvider
    {
        /// <summary>
        /// Keyed by cell instance id; each slicer id passed to the override must be present.
        /// </summary>
        private IDictionary<Guid, DashboardCellViewState> resourceViewStates;

        public ViewStateInterCellFilterProvider(Dashboard dashboard, Guid slicedCellInstanceId, IDictionary<Guid, DashboardCellViewState> resourceViewStates)
            :base(dashboard, slicedCellInstanceId)
        {
            this.resourceViewStates = resourceViewStates;
        }

        protected override IEnumerable<IFilterProvider> CellResourceFilterProviders
            (
                Guid slicerInstanceId
            )
        {
            // The IDictionary indexer throws KeyNotFoundException when the id has no entry, and
            // this happens on enumeration, not on the call.
            DashboardCellViewState cellState = this.resourceViewStates[slicerInstanceId];

            GarmeFen.Core.Resources.Resource cellResource = cellState.ResourceViewState.Resource;

            CellSetResource cellSet = cellResource as CellSetResource;

            if (cellSet != null)
            {
                // This assumes that a cell-set resource always comes with a
                // CellSetResourceViewState; any other view state type throws InvalidCastException
                // here.
                yield return new CellSetDashboardCellFilterProvider(cellSet,
                                                ((CellSetResourceViewState)cellState.ResourceViewState).
                                                CellSetViewState);
            }

            // This check is independent of the cell-set check above, so a resource matching both
            // types yields two providers, and one matching neither yields none.
            Slicer slicer = cellResource as Slicer;

            if (slicer != null)
            {
                // The lambda reads the connection each time the delegate is invoked, not when the
                // provider is built.
                yield return
                    new SlicerFilterProvider(slicer,
                                                new ConnectionsDelegate(() => ((Pelvazo.Query.OlapResource)slicer).Connection.ToEnumerableOrEmpty()));
            }
        }
    }
}
