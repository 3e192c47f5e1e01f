/*
 * Creates the renderable objects for a dashboard's nodes and cells, giving each one the same theme
 * sizing, dashboard and builder dependencies. A node receives the factory itself so that it can
 * create its own child parts. Regular cells also receive the background colour factory, and
 * background cells do not. The layout role of a cell decides which render info it gets. The
 * background cell is checked first, then the title cell, and any other cell gets the ordinary
 * render info.
 */
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public class DashboardRenderablePartFactory : IDashboardRenderablePartFactory
    {
        private DashboardThemeSizing dashboardThemeSizing;
        private Dashboard dashboard;
        private ICellContentHtmlBuilder cellContentHtmlBuilder;
        private IResourceViewCssClassProvider viewClassProvider;
        private IDashboardCellBackgroundColorFactory cellBackgroundColorFactory;
        private IDashboardCellThemeManagerFactory cellThemeManagerFactory;

        public DashboardRenderablePartFactory(DashboardThemeSizing dashboardThemeSizing, Dashboard dashboard, ICellContentHtmlBuilder cellContentHtmlBuilder, IResourceViewCssClassProvider viewClassProvider, IDashboardCellBackgroundColorFactory cellBackgroundColorFactory, IDashboardCellThemeManagerFactory cellThemeManagerFactory)
        {
            this.dashboardThemeSizing = dashboardThemeSizing;
            this.dashboard = dashboard;
            this.cellContentHtmlBuilder = cellContentHtmlBuilder;
            this.viewClassProvider = viewClassProvider;
            this.cellBackgroundColorFactory = cellBackgroundColorFactory;
            this.cellThemeManagerFactory = cellThemeManagerFactory;
        }

        /// <summary>
        /// Passes this factory to the node, which uses it to create the node's children.
        /// </summary>
        public RenderableNode CreateNode(DashboardNode node, CellSplitDirection orientation, Size<Pixels> availableSpace)
        {
            return new RenderableNode(node, orientation, availableSpace, dashboardThemeSizing, dashboard, this);
        }

        public RenderableCell CreateCell(DashboardCell cell, Size<Pixels> size)
        {
            return new RenderableRegularCell(cell, size, CreateRenderInfo(cell), dashboard, cellContentHtmlBuilder, viewClassProvider, cellBackgroundColorFactory, cellThemeManagerFactory);
        }

        public RenderableCell CreateBackgroundCell(DashboardCell cell, Size<Pixels> size)
        {
            return new RenderableBackgroundCell(cell, size, CreateRenderInfo(cell), dashboard, cellContentHtmlBuilder, viewClassProvider, cellThemeManagerFactory);
        }

        public ICellRenderInfo CreateRenderInfo(DashboardCell cell)
        {
            // The null check lets layouts without a background cell fall through to the title or
            // regular cases.
            bool isBackgroundCell = dashboard.Layout.BackgroundCell != null && dashboard.Layout.BackgroundCell.InstanceId == cell.InstanceId;
            if (isBackgroundCell)
            {
                return new BackgroundCellRenderInfo(dashboardThemeSizing);
            }

            // The title cell is found by comparing against the static TitleCellInstanceId on the
            // Dashboard type, not a value read from this dashboard instance.
            bool isTitleCell = cell.InstanceId == Dashboard.TitleCellInstanceId;
            return isTitleCell ? new TitleCellRenderInfo(dashboardThemeSizing) : new CellRenderInfo(dashboard, dashboardThemeSizing);
        }
    }
}
