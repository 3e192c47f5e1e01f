/*
 * Builds the scripted HTML fragment for a dashboard cell's content at a given pixel size, styled
 * through the cell's own theme manager.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Dashboards;
using GarmeFen.Resources.Printing;
using GarmeFen.Resources.Themes;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface ICellContentHtmlBuilder
    {
        IScriptedHtmlFragment BuildContentHtml(DashboardCell cell, Size<Pixels> size, IThemeManager cellThemeManager);
    }
}
