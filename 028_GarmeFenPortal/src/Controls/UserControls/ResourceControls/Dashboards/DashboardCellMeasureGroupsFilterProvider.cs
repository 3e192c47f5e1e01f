using System;
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Resources.DataSources;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Query.Filters;
using GarmeFen.Resources.Query.Filters;
using Pelvazo.Collections;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Provides a <see cref="IFilterComponent"/> filtering static filters based on a <see cref="Dashboard"/>'s <see cref="DashboardCell"/>'s <see cref="MeasureGroupFilterBuilder"/>.
    /// </summary>
    public class DashboardCellMeasureGroupsFilterProvider : IFilterProvider
    {
        private readonly Dashboard _dashboard;
        private readonly Guid _cellInstanceId;

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardCellMeasureGroupsFilterProvider"/> class.
        /// </summary>
        /// <param name="dashboard">The <see cref="Dashboard"/>, to be used for generating the filters.</param>
        /// <param name="cellInstanceId">The instance id of the <see cref="DashboardCell"/> that should be used.</param>
        public DashboardCellMeasureGroupsFilterProvider(Dashboard dashboard, Guid cellInstanceId)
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
            // An unknown cell id or a cell without a resource is passed through the Maybe chain
            // instead of throwing, and each applicable measure group becomes a less important
            // static filter.
            return _dashboard.CellInformation.GetOrDefault(_cellInstanceId)
              .Maybe(x => x.Resource)
              .Using(r => new MeasureGroupFilterBuilder().GetMeasureGroupsApplicableToCatalog(r.ToEnumerable(), catalog))
              .Select(mg => new StaticFilter(FilterPrecedenceType.LessImportant, mg));
        }

        /// <summary>
        /// Executes necessary diagnostic checks.  If an error is found, an exception will be thrown.
        /// </summary>
        /// <param name="connection">The connection.</param>
        public void RunDiagnostics(ICubeConnectionInfo connection)
        {
        }
    }
}
