/*
 * Produces a dashboard cell's background color as a string, worked out through the cell's theme
 * manager.
 */
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardCellBackgroundColorFactory
    {
        string CreateBackgroundColor(DashboardCell cell, IThemeManager cellThemeManager);
    }
}
