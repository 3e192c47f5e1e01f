/*
 * Supplies the filter providers for a dashboard cell's resource or for that cell's slicer, built
 * from the dashboard's live cell view states. Each public call returns an empty array when
 * cellViewStates is null. Otherwise it creates a fresh InnerProvider over the dashboard and the
 * dictionary, and the base class chooses the providers. The base class obtains its inter-cell
 * provider from InnerProvider, which builds it from the same dictionary.
 */
using System;
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Dashboards;
using Pelvazo.Query.Filters;

namespace GarmeFen.Portal.ViewStates
{
    /// <summary>
    /// Registered as a single instance; the class has no fields, so nothing is shared between
    /// calls.
    /// </summary>
    [SingleInstance(As = new[]{typeof(IDashboardCellFilterProviderProvider)})]
    public class DashboardCellFilterProviderProvider : IDashboardCellFilterProviderProvider
    {
        public IEnumerable<IFilterProvider> GetFilterProvidersForCellResource(Dashboard dashboard, IDictionary<Guid, DashboardCellViewState> cellViewStates, Guid cellInstanceId)
        {
            if (cellViewStates == null)
            {
                // A null dictionary gives an empty sequence instead of an exception, so callers
                // can add the result directly.
                return Array.Empty<IFilterProvider>();
            }
            // A new InnerProvider is built per call because it captures this call's dashboard and
            // view states.
            return new InnerProvider(dashboard, cellViewStates).FilterProvidersForCellResource(cellInstanceId);
        }

        public IEnumerable<IFilterProvider> GetFilterProvidersForCellSlicer(Dashboard dashboard, IDictionary<Guid, DashboardCellViewState> cellViewStates, Guid cellInstanceId)
        {
            if (cellViewStates == null)
            {
                return Array.Empty<IFilterProvider>();
            }
            return new InnerProvider(dashboard, cellViewStates).FilterProvidersForCellSlicer(cellInstanceId);
        }

        // Adapts the shared base logic to a dictionary of cell view states.
        private class InnerProvider : DashboardCellFilterProviderProviderBase
        {
            private readonly IDictionary<Guid, DashboardCellViewState> _cellViewStates;

            public InnerProvider(Dashboard dashboard, IDictionary<Guid, DashboardCellViewState> cellViewStates) : base(dashboard)
            {
                _cellViewStates = cellViewStates;
            }

            /// <summary>
            /// Hook the base class calls for the inter-cell provider; here it is built from the
            /// dashboard, the target cell id and the captured view-state dictionary.
            /// </summary>
            protected override IFilterProvider InterCellFilterProvider(Dashboard dashboard, Guid cellInstanceId)
            {
                return new ViewStateInterCellFilterProvider(dashboard, cellInstanceId, _cellViewStates);
            }
        }
    }
}
