/*
 * Assembles, in a fixed order, the filter providers that apply to one dashboard cell.
 * Dashboard-wide providers come first, then the inter-cell provider a subclass supplies, then the
 * cell's own filters, with extras depending on whether the cell is seen as a resource or as a
 * slicer. Every method is a lazy iterator, so the null-dashboard check and each GetCellInfo lookup
 * run only when the sequence is enumerated, and again on every enumeration.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.DataSources;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Query.Connections;
using Pelvazo.Query.Filters;


namespace GarmeFen.Portal.ViewStates
{
    internal abstract class DashboardCellFilterProviderProviderBase
    {
        protected readonly Dashboard Dashboard;

        protected DashboardCellFilterProviderProviderBase(Dashboard dashboard)
        {
            Dashboard = dashboard;
        }

        protected abstract IFilterProvider InterCellFilterProvider(Dashboard dashboard, Guid cellInstanceId);

        public IEnumerable<IFilterProvider> FilterProvidersForCellResource(Guid cellInstanceId)
        {
            // A missing dashboard gives an empty sequence rather than an error.
            if (Dashboard is null) yield break;
            foreach (var filterProvider in FilterProvidersForCell(Dashboard, cellInstanceId))
            {
                yield return filterProvider;
            }

            var cellInfo = Dashboard.GetCellInfo(cellInstanceId);
            // The cell's slicers become a filter provider only when the resource can report cube
            // connections for them. A cell whose resource is itself a Slicer also gets the
            // measure-group provider below.
            if (cellInfo.Slicers != null)
            {
                if (cellInfo.Resource is IHasCubeConnections cubeResource)
                {
                    yield return new SlicerFilterProvider(cellInfo.Slicers, ConnectionsDelegateFactory.GetDelegate(cubeResource));
                }
            }

            if (cellInfo.Resource is Slicer)
            {
                yield return new DashboardSlicerCellMeasureGroupsFilterProvider(Dashboard, cellInstanceId);
            }
        }
        
        public IEnumerable<IFilterProvider> FilterProvidersForCellSlicer(Guid cellInstanceId)
        {
            if (Dashboard is null) yield break;
            foreach (var filterProvider in FilterProvidersForCell(Dashboard, cellInstanceId))
            {
                yield return filterProvider;
            }
            yield return new DashboardCellMeasureGroupsFilterProvider(Dashboard, cellInstanceId);
        }

        private IEnumerable<IFilterProvider> FilterProvidersForCell(Dashboard dashboard, Guid cellInstanceId)
        {
            foreach (var filterProvider in GlobalFilterProviders(dashboard))
            {
                yield return filterProvider;
            }

            yield return InterCellFilterProvider(dashboard, cellInstanceId);

            var cellInfo = dashboard.GetCellInfo(cellInstanceId);
            // The cell's own filters are yielded only when present.
            if (cellInfo.Filters != null)
            {
                yield return cellInfo.Filters;    
            }
        }

        /// <summary>
        /// The order here is pass-through, then the dashboard's global filters, then the global
        /// slicer using the dashboard's own connections.
        /// </summary>
        private static IEnumerable<IFilterProvider> GlobalFilterProviders(Dashboard dashboard)
        {
            yield return new PassThroughFilterProvider(dashboard);
            yield return dashboard.GlobalFilters;
            yield return new SlicerFilterProvider(dashboard.GlobalSlicer, ConnectionsDelegateFactory.GetDelegate(dashboard));
        }
    }
}
