namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Webpages
{
	public partial class WebpageView
	{
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divEditControls;

		protected global::System.Web.UI.WebControls.TextBox UrlInput;

		protected global::System.Web.UI.WebControls.Button ForceRefresh;

		protected global::System.Web.UI.WebControls.Label UrlValid;

		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divViewControls;

		// The iframe's common base: .NET's parser makes it an HtmlIframe, which Mono's System.Web lacks (an HtmlGenericControl there).
		protected global::System.Web.UI.HtmlControls.HtmlContainerControl UrlContent;
	}
}
