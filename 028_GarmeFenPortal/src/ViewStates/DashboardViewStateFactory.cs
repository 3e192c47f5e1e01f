/*
 * Creates dashboard view states in two forms. Create first builds every cell's view state through
 * the builder. It then passes those states and the dashboard's global slicer into a
 * DashboardViewState. CreateForStatePocket instead returns a WebFormsDashboardViewState bound to a
 * state pocket key and the placeholder helpers, and builds no cell view states itself.
 */
using GarmeFen.Portal.Controls;
using GarmeFen.Portal.Controls.QueryDesigners.QueryPlaceholders.QueryPlaceholderHelpers;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Slicers;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ViewStates
{
    public class DashboardViewStateFactory : IResourceViewStateFactory<Dashboard>
    {
        private readonly DashboardCellViewStateBuilder _dashboardCellViewStateBuilder;
        private readonly IStatePocketProvider _statePocketProvider;
        private readonly IPlaceholderHelperProvider _placeholderHelperProvider;

        public DashboardViewStateFactory(DashboardCellViewStateBuilder dashboardCellViewStateBuilder, IStatePocketProvider statePocketProvider, IPlaceholderHelperProvider placeholderHelperProvider)
        {
            _dashboardCellViewStateBuilder = dashboardCellViewStateBuilder;
            _statePocketProvider = statePocketProvider;
            _placeholderHelperProvider = placeholderHelperProvider;
        }

        public IResourceViewState Create(Dashboard resource, ViewStateKey viewStateKey)
        {
            // Cell view states are built before the dashboard view state, which receives them
            // complete.
            var cellViewStates = _dashboardCellViewStateBuilder.CreateCellViewStates(resource, viewStateKey);
            // GlobalSlicer is cast to Slicer, so it must be that type.
            return new DashboardViewState(resource, (Slicer)resource.GlobalSlicer, cellViewStates, viewStateKey);
        }

        public IResourceViewState CreateForStatePocket(Dashboard resource, ViewStateKey viewStateKey, string statePocketKey)
        {
            // The state provider and placeholder helpers are needed only on this pocket-bound
            // path.
            return new WebFormsDashboardViewState(resource, viewStateKey, statePocketKey, _statePocketProvider, _placeholderHelperProvider);
        }
    }
}
