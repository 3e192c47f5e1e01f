namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports
{
    public partial class RSRedirectorPage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm aspNetForm;

        protected global::System.Web.UI.ScriptManager ScriptManager1;

        protected global::System.Web.UI.WebControls.Label displayLabel;

        protected global::System.Web.UI.WebControls.Image spinnerImage;

        protected global::System.Web.UI.WebControls.PlaceHolder formPlaceholder;
    }
}
