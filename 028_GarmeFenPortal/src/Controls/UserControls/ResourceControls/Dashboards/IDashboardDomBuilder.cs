/*
 * Renders a whole dashboard into an HtmlGenericControl destination within the available pixel
 * space and returns the scripted HTML fragment it produced.
 */
using System.Web.UI.HtmlControls;
using GarmeFen.Portal.Printing.HtmlFragment.Scripts;
using GarmeFen.Resources.Printing;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards
{
    public interface IDashboardDomBuilder
    {
        IScriptedHtmlFragment RenderDashboard(HtmlGenericControl destination, Size<Pixels> availableSpace);
    }
}
