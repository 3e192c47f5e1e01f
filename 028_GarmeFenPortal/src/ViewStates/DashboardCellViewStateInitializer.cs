/*
 * Finishes setting up one dashboard cell's view state after the view states have been created.
 * Initialize checks its arguments and then runs three steps in order. First, the title cell's
 * rich-text token context is set to the dashboard. Second, the cell's theme overrides are added.
 * Third, filter providers are attached to the cell's resource and, when the cell has a slicer, to
 * that slicer. The filter providers are drawn from all cell view states, so the dictionary should
 * already hold the other cells when this runs.
 */
using System;
using System.Collections.Generic;
using GarmeFen.Core.Resources;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Query.Filters;
using GarmeFen.Resources.Slicers;
using Pelvazo.Collections;
using Pelvazo.Query.Filters;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class DashboardCellViewStateInitializer : IDashboardCellViewStateInitializer
    {
        private readonly IDashboardCellFilterProviderProvider _dashboardCellFilterProviderProvider;
        private readonly Func<Dashboard, IDashboardCellThemeOverrides> _cellThemeOverridesFactory;

        public DashboardCellViewStateInitializer(IDashboardCellFilterProviderProvider dashboardCellFilterProviderProvider, Func<Dashboard, IDashboardCellThemeOverrides> cellThemeOverridesFactory)
        {
            _dashboardCellFilterProviderProvider = dashboardCellFilterProviderProvider;
            _cellThemeOverridesFactory = cellThemeOverridesFactory;
        }

        public void Initialize(Dashboard dashboard, Guid cellInstanceId, IDictionary<Guid, DashboardCellViewState> cellViewStates)
        {
            if (dashboard == null)
            {
                throw new ArgumentNullException(nameof(dashboard));
            }
            if (cellViewStates == null)
            {
                throw new ArgumentNullException(nameof(cellViewStates));
            }
            // A cell absent from CellInformation is rejected; cellViewStates must also hold the
            // id, because it is indexed directly below.
            if (!dashboard.CellInformation.ContainsKey(cellInstanceId))
            {
                throw new ArgumentException("No information for cell", nameof(cellInstanceId));
            }

            var cellViewState = cellViewStates[cellInstanceId].ResourceViewState;

            InitializeTitleCell(dashboard, cellInstanceId, cellViewState);
            InitializeCellTheme(dashboard, cellInstanceId, cellViewState);
            ProvideFilters(dashboard, cellInstanceId, cellViewStates, cellViewState);
        }

        private static void InitializeTitleCell(Dashboard dashboard, Guid cellInstanceId, IResourceViewState cellViewState)
        {
            // Only the title cell is touched here, and its view state is cast to
            // RichTextViewState, so the title cell must hold rich text.
            if (cellInstanceId == Dashboard.TitleCellInstanceId)
            {
                ((RichText.RichTextViewState) cellViewState).Context.TokenContext = dashboard;
            }
        }

        private void InitializeCellTheme(Dashboard dashboard, Guid cellInstanceId, IResourceViewState cellViewState)
        {
            // The factory is called with the dashboard on each Initialize, and each theme returned
            // for the cell is added to ThemeOverrides in the order given.
            _cellThemeOverridesFactory(dashboard).ForCell(cellInstanceId).ForEach(cellViewState.ThemeOverrides.AddTheme);
        }

        private void ProvideFilters(Dashboard dashboard, Guid cellInstanceId, IDictionary<Guid, DashboardCellViewState> cellViewStates, IResourceViewState cellResourceViewState)
        {
            // Only a filterable resource that has no providers yet receives them, so running
            // Initialize again does not add the resource's providers twice.
            if ((cellResourceViewState.Resource as IFilterable) is IFilterable filterable && filterable.FilterProviders.None())
            {
                filterable.FilterProviders.AddRange(_dashboardCellFilterProviderProvider.GetFilterProvidersForCellResource(dashboard, cellViewStates, cellInstanceId));
            }

            // The slicer side has no such emptiness check: each call appends the slicer's
            // providers.
            ResourceReference<Slicer> slicer = dashboard.GetCellInfo(cellInstanceId).Slicers;
            if (slicer != null)
            {
                // ResourceForWrite is used because the slicer's FilterProviders collection is
                // changed.
                slicer.ResourceForWrite.FilterProviders.AddRange(_dashboardCellFilterProviderProvider.GetFilterProvidersForCellSlicer(dashboard, cellViewStates, cellInstanceId));
            }
        }
    }
}
