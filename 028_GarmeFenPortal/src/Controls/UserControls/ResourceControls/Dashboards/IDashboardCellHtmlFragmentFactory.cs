/*
 * Creates a scripted HTML fragment for a dashboard cell of the given pixel size.
 */
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardCellHtmlFragmentFactory
    {
        IScriptedHtmlFragment Create(Size<Pixels> cellSize);
    }
}
