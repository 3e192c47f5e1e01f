namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ResourceChangedEvents
{
    public partial class ResourceChangedEventView
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ViewContent;

        protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel ResourcesPanel;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divResourceDrop;
    }
}
