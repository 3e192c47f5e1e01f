/*
 * Produces the CSS background color for a dashboard cell from its theme manager, applying the
 * cell's transparency.
 */
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Themes;
using ThemeComponents = GarmeFen.Resources.Themes.ThemeComponents;
using Pelvazo.Colors;
using Autofac.AttributeExtensions;
using ComponentsCollection = GarmeFen.Resources.Themes.ThemeComponents.CommonComponents;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    [SingleInstance(As = new[] { typeof(IDashboardCellBackgroundColorFactory) })]
    public class DashboardCellBackgroundColorFactory : IDashboardCellBackgroundColorFactory
    {
        public string CreateBackgroundColor(DashboardCell cell, IThemeManager cellThemeManager)
        {
            string backgroundColor = cellThemeManager[ComponentsCollection.Dashboards.Cell.BackgroundColor];
            // The literal transparent keyword is returned as-is. Any other color gets 100 minus
            // Transparency, so a cell with Transparency 30 passes 70.
            return backgroundColor == "transparent"
                       ? backgroundColor
                       : backgroundColor.ToCssRgbaColor(100 - cell.Transparency);
        }
    }
}
