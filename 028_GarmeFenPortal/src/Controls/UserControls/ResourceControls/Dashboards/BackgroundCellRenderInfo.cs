namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    /// <summary>
    /// Render info for the dashboard's background cell: it lies behind the whole layout, so it
    /// draws no title, header, border or spacing; its content keeps the theme's content padding
    /// (written like TitleCellRenderInfo).
    /// </summary>
    public class BackgroundCellRenderInfo : ICellRenderInfo
    {
        private readonly DashboardThemeSizing _dashboardThemeSizing;

        public BackgroundCellRenderInfo(DashboardThemeSizing dashboardThemeSizing)
        {
            _dashboardThemeSizing = dashboardThemeSizing;
        }

        public bool HasTitle
        {
            get { return false; }
        }

        public int HeaderHeight
        {
            get { return 0; }
        }

        public int CellBorderWidth
        {
            get { return 0; }
        }

        public int CellPadding
        {
            get { return 0; }
        }

        public int ContentPadding
        {
            get { return _dashboardThemeSizing.ContentPadding; }
        }
    }
}
