using System.Collections.Generic;
using System.Web.UI;

namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
    /// <summary>
    /// A form that posts its fields to another address (the report server): each entry of PostData
    /// is a hidden field. With AutoPost the client's RemotePost script submits it once the page has
    /// loaded.
    /// </summary>
    public class RemotePost : Control
    {
        public string FormAction { get; set; }

        public bool AutoPost { get; set; }

        public IDictionary<string, string> PostData { get; } = new Dictionary<string, string>();

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientID);
            writer.AddAttribute("method", "post");
            writer.AddAttribute("action", FormAction);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "RemotePost");
            if (AutoPost)
                writer.AddAttribute("data-autopost", "true");
            writer.RenderBeginTag(HtmlTextWriterTag.Form);

            foreach (var field in PostData)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
                writer.AddAttribute(HtmlTextWriterAttribute.Name, field.Key);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, field.Value);
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }

            writer.RenderEndTag();
        }
    }
}
