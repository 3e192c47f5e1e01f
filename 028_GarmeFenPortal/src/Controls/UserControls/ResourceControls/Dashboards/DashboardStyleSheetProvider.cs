/*
 * Extends the base resource style sheets with those of each dashboard cell. For every cell it
 * opens a short-lived dependency scope built from the cell's view state and asks that scope's
 * style sheet provider for its sheets. Every list is built eagerly, so each scope is disposed
 * before the getter returns. The two virtual methods are where subclasses can change how a cell's
 * scope is configured or resolved.
 */
using System.Collections.Generic;
using System.Linq;
using GarmeFen.Core.Security;
using GarmeFen.Portal.Helpers;
using GarmeFen.Portal.Helpers.StyleSheets;
using GarmeFen.Portal.ViewStates;
using GarmeFen.Resources.Dashboards;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using Pelvazo.Web.Core.StyleSheets;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// A dashboard's style sheets: its own, then those of each cell that has a view state. A cell's sheets come from
    /// the style sheet provider of the cell's own view scope, built from the cell's view state as
    /// <see cref="ScopedCellContentHtmlBuilder"/> builds the cell's content.
    /// </summary>
    public class DashboardStyleSheetProvider : ResourceStyleSheetProvider
    {
        private readonly IViewScopeBuilder _viewScopeBuilder;
        private readonly DashboardViewState _dashboardViewState;
        private readonly IUserProvider _user;

        public DashboardStyleSheetProvider(IViewScopeBuilder viewScopeBuilder, DashboardViewState dashboardViewState, IResourceViewInfo resourceViewInfo, IResourceContentIdentifier resourceIdentifier, IResourceContentStyleSheetFactory resourceStyleSheetFactory, IThemeComponentsStyleSheetBuilder themeComponentsStyleSheetBuilder, IUserProvider user)
            : base(resourceViewInfo, resourceStyleSheetFactory, resourceIdentifier, themeComponentsStyleSheetBuilder)
        {
            _viewScopeBuilder = viewScopeBuilder;
            _dashboardViewState = dashboardViewState;
            _user = user;
        }

        public override IEnumerable<IStyleSheet> Styles
        {
            get
            {
                var dashboard = _dashboardViewState.Resource;
                // Cells are visited in the key order of CellInformation, and only those with an
                // entry in CellViewStates are included. A cell without a view state therefore
                // contributes no sheets and never reaches ConfigureViewScope's indexer.
                var cells = dashboard.CellInformation.Keys.Where(_dashboardViewState.CellViewStates.ContainsKey).Select(dashboard.GetCell);
                // The dashboard's own sheets come first, then each cell's in turn. ToList runs
                // every cell scope now, so the result does not depend on when the caller
                // enumerates it.
                return base.Styles.Concat(cells.SelectMany(CellStyleSheets)).ToList();
            }
        }

        private IEnumerable<IStyleSheet> CellStyleSheets(DashboardCell cell)
        {
            // ToList inside the using block enumerates the provider's styles while the scope is
            // still alive; returning the lazy sequence would leave it to be read after the scope
            // is disposed.
            using (var cellScope = ConfigureViewScope(cell).BeginScope())
                return ResolveCellStyleSheets(cellScope).ToList();
        }

        /// <summary>
        /// Resolves the style sheet provider registered in the cell's scope, so which provider is
        /// used depends on how ConfigureViewScope set that scope up.
        /// </summary>
        protected virtual IEnumerable<IStyleSheet> ResolveCellStyleSheets(ILifetimeScope cellScope)
        {
            return cellScope.Resolve<IStyleSheetProvider>().Styles;
        }

        protected virtual IViewScopeBuilderContext ConfigureViewScope(DashboardCell cell)
        {
            // The view state is looked up by the cell's InstanceId, which relies on that id
            // matching the key that passed the filter in Styles; otherwise the indexer throws
            // KeyNotFoundException.
            return _viewScopeBuilder.ForResourceViewState(_dashboardViewState.CellViewStates[cell.InstanceId].ResourceViewState, _user.User);
        }
    }
}
