/*
 * Builds the HTML for one dashboard cell inside its own dependency-injection scope. The scope
 * starts from the cell's resource view state and the current user, takes the constrained view
 * configuration and adds DashboardCellModule. The cell's fragment factory therefore sees that
 * cell's dashboard, theme manager and image display.
 */
using GarmeFen.Core.Security;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;
using GarmeFen.Portal.Modules;
using Pelvazo.DependencyInjection;
using Pelvazo.Text;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class ScopedCellContentHtmlBuilder : ICellContentHtmlBuilder
    {
        private readonly IViewScopeBuilder _viewScopeBuilder;
        private readonly ViewStates.DashboardViewState _dashboardViewState;
        private readonly IUserProvider _user;

        public ScopedCellContentHtmlBuilder(IViewScopeBuilder viewScopeBuilder,
                                            ViewStates.DashboardViewState dashboardViewState,
                                            IUserProvider user)
        {
            _viewScopeBuilder = viewScopeBuilder;
            _dashboardViewState = dashboardViewState;
            _user = user;
        }

        public Printing.HtmlFragment.Scripts.IScriptedHtmlFragment BuildContentHtml(DashboardCell cell, Size<Pixels> size, IThemeManager cellThemeManager)
        {
            // The scope is disposed as soon as Create returns, so the fragment must be fully built
            // within this call.
            using (var scope = BeginCellScope(cell, cellThemeManager))
                return scope.Resolve<IDashboardCellHtmlFragmentFactory>().Create(size);
        }

        private ILifetimeScope BeginCellScope(DashboardCell cell, IThemeManager cellThemeManager)
        {
            return ConfigureViewScope(cell)
                .WithConstrainedViewConfiguration()
                .WithModule(new DashboardCellModule(_dashboardViewState.Resource, cell, cellThemeManager))
                .BeginScope();
        }

        /// <summary>
        /// Looks up the cell's view state by its InstanceId. Overriding this changes which view
        /// state and user the scope is built from.
        /// </summary>
        protected virtual IViewScopeBuilderContext ConfigureViewScope(DashboardCell cell)
        {
            return _viewScopeBuilder.ForResourceViewState(_dashboardViewState.CellViewStates[cell.InstanceId].ResourceViewState, _user.User);
        }
    }
}
