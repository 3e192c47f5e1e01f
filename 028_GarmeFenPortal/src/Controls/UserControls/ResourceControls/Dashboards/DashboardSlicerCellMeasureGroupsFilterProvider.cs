using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Helpers;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections.Trees;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Provides a <see cref="IFilterComponent"/> filtering static filters based on a <see cref="Dashboard"/>'s slice <see cref="DashboardCell"/>'s <see cref="MeasureGroupFilterBuilder"/>.
    /// </summary>
    public class DashboardSlicerCellMeasureGroupsFilterProvider : IFilterProvider
    {
        private readonly Dashboard _dashboard;
        private readonly Guid _cellInstanceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardSlicerCellMeasureGroupsFilterProvider"/> class.
        /// </summary>
        /// <param name="dashboard">The <see cref="Dashboard"/>, to be used for generating the filters.</param>
        /// <param name="cellInstanceId">The instance id of the <see cref="DashboardCell"/> that should be used.</param>
        public DashboardSlicerCellMeasureGroupsFilterProvider(Dashboard dashboard, Guid cellInstanceId)
        {
            _dashboard = dashboard;
            _cellInstanceId = cellInstanceId;
        }

        /// <summary>
        /// Returns a list of filter components, depending on the catalog.
        /// </summary>
        /// <param name="catalog">Name of the catalog.</param>
        /// <returns>
        /// The list of <see cref="IFilter"/>s.
        /// </returns>
        public IEnumerable<IFilter> FilterComponentsForCatalog(string catalog)
        {
            var cell = _dashboard.GetCell(_cellInstanceId);

            // An unknown slicer cell id gives no filters rather than an error.
            if (cell != null) {
                // Measure groups are collected from the resources of every cell this slicer
                // directly controls.
                var slicedCellResources = GetSlicedCellResources(_dashboard, cell);

                return new MeasureGroupFilterBuilder()
                  .GetMeasureGroupsApplicableToCatalog(slicedCellResources, catalog)
                  .Select(mg => new StaticFilter(FilterPrecedenceType.LessImportant, mg));
            }

            return Enumerable.Empty<IFilter>();
        }

        /// <summary>
        /// Executes necessary diagnostic checks.  If an error is found, an exception will be thrown.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public void RunDiagnostics(ICubeConnectionInfo connection)
        {
        }

        private static IEnumerable<Resource> GetSlicedCellResources(Dashboard dashboard, DashboardCell slicerCell)
        {
            return GetDirectlySlicedCells(dashboard, slicerCell)
                .Select(c => dashboard.CellInformation.GetOrDefault(c.InstanceId))
                .NotNull()
                .Select(c => c.Resource)
                .NotNull();
        }

        private static IEnumerable<DashboardCell> GetDirectlySlicedCells(Dashboard dashboard, DashboardCell slicerCell)
        {
            // Only cells whose SlicerInstanceIds contain this slicer count; cells it reaches
            // indirectly are not included.
            return GetAllCells(dashboard)
                .Where(c => c.SlicerInstanceIds.Contains(slicerCell.InstanceId));
        }

        private static IEnumerable<DashboardCell> GetAllCells(Dashboard dashboard)
        {
            // Only leaf nodes carry cells; leaves without a cell are dropped.
            return dashboard.Layout.RootNode.Leaves()
              .Select(n => n.Cell)
              .NotNull();
        }
    }
}
