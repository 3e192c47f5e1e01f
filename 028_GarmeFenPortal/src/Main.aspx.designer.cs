namespace GarmeFen.Portal
{
	public partial class Main
	{
		protected global::System.Web.UI.HtmlControls.HtmlGenericControl safariShortcutIcon;

		protected global::System.Web.UI.HtmlControls.HtmlGenericControl favicon;

		protected global::System.Web.UI.ScriptManagerProxy MainScriptManagerProxy;

		protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel MainContentUpdatePanel;

		protected global::GarmeFen.Portal.Controls.UserControls.PortalBody portalBody;
	}
}
