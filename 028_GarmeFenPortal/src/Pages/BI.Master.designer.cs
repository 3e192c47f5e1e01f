namespace GarmeFen.Portal.Pages
{
	public partial class BI
	{
		protected global::System.Web.UI.WebControls.ContentPlaceHolder Hph;

		protected global::System.Web.UI.UpdateProgress uprogDropSheet;

		protected global::GarmeFen.Portal.Controls.Banner topBanner;

		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divMainContentOuter;

		protected global::System.Web.UI.WebControls.ContentPlaceHolder Mcph;

		protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel StatusBarMessageUpdatePanel;

		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divStatusBarMessage;
	}
}
