/*
 * Base pane for client-side standalone controls: it keeps the control given at construction and,
 * each time an instance is requested, wraps it in a new JavaScriptBootstrapView carrying the
 * requested ID.
 */
using System.Web.UI;
using GarmeFen.Portal.ClientControls;
using Pelvazo.Web.Core;

namespace GarmeFen.Portal.Controls
{
    internal abstract class JavascriptBootstrapPane : BaseBootstrapPane
    {
        protected JavascriptBootstrapPane(ClientStandaloneControl control, string title, ContentPath imagePath, IconName iconName)
            : base(title, imagePath, iconName)
        {
            Control = control;
        }

        ClientStandaloneControl Control { get; }

        public override PanedControl CreateControlInstance(TemplateControl container, string id)
        {
            return new JavaScriptBootstrapView(Control) { ID = id };
        }
    }
}
