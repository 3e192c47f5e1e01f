namespace GarmeFen.Portal.Pages
{
    public partial class Framework
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder Fhph;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl body;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::GarmeFen.Portal.Controls.PelvazoScriptManager ScriptManager1;

        protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel upStatusRibbon;

        protected global::GarmeFen.Portal.Controls.StatusRibbons.StatusRibbon ErrorRibbon;

        protected global::System.Web.UI.WebControls.PlaceHolder Dcph;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder Fcph;
    }
}
