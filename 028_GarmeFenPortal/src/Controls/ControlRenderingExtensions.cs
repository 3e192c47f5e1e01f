using System.IO;
using System.Web.UI;

namespace GarmeFen.Portal.Controls
{
    /// <summary>
    /// Renders a control that needs no page (a tooltip's HTML, a printed pivot table) to its markup.
    /// </summary>
    public static class ControlRenderingExtensions
    {
        public static string RenderSimpleControlAsString(this Control control)
        {
            using var writer = new StringWriter();
            using (var htmlWriter = new HtmlTextWriter(writer))
                control.RenderControl(htmlWriter);
            return writer.ToString();
        }
    }
}
