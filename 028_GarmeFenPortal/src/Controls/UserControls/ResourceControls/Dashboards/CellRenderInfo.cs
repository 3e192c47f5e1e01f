using GarmeFen.Resources.Dashboards;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Render info for a regular dashboard cell: it shows a title and header when the dashboard's
    /// layout shows titles; border, spacing and content padding come from the dashboard theme sizing
    /// (written like TitleCellRenderInfo).
    /// </summary>
    public class CellRenderInfo : ICellRenderInfo
    {
        private readonly Dashboard _dashboard;
        private readonly DashboardThemeSizing _dashboardThemeSizing;

        public CellRenderInfo(Dashboard dashboard, DashboardThemeSizing dashboardThemeSizing)
        {
            _dashboard = dashboard;
            _dashboardThemeSizing = dashboardThemeSizing;
        }

        public bool HasTitle
        {
            get { return _dashboard.Layout.ShowTitles; }
        }

        public int HeaderHeight
        {
            get { return HasTitle ? _dashboardThemeSizing.HeaderHeight : 0; }
        }

        public int CellBorderWidth
        {
            get { return _dashboardThemeSizing.CellBorderWidth; }
        }

        public int CellPadding
        {
            get { return _dashboardThemeSizing.CellSpacing; }
        }

        public int ContentPadding
        {
            get { return _dashboardThemeSizing.ContentPadding; }
        }
    }
}
