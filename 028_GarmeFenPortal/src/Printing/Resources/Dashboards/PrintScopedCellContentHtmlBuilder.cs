/*
 * Builds dashboard cell content in per-cell scopes for printing. Each cell's scope gets the print
 * configuration and the print cell module on top of the base setup.
 */
using GarmeFen.Core.Security;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards;
using GarmeFen.Portal.Modules;
using Pelvazo.Web.Core;
using GarmeFen.Portal.ViewStates;

namespace GarmeFen.Portal.Printing.Resources.Dashboards
{
    public class PrintScopedCellContentHtmlBuilder : ScopedCellContentHtmlBuilder
    {
        public PrintScopedCellContentHtmlBuilder(
            IViewScopeBuilder viewScopeBuilder,
            DashboardViewState dashboardViewState,
            IUserProvider user)
            : base(viewScopeBuilder, dashboardViewState, user)
        {
        }

        /// <summary>
        /// The module makes cells in this scope resolve the print fragment factory instead of the
        /// base one.
        /// </summary>
        protected override IViewScopeBuilderContext ConfigureViewScope(DashboardCell cell)
        {
            return base.ConfigureViewScope(cell)
                .WithPrintConfiguration()
                .WithModule<DashboardCellPrintModule>();
        }
    }
}
