/*
 * Gives theme managers for a dashboard cell, either for the cell itself or for its resource.
 */
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardCellThemeManagerFactory
    {
        IThemeManager ForCell(System.Guid cellId);
        IThemeManager ForCellResource(System.Guid cellId);
    }
}
