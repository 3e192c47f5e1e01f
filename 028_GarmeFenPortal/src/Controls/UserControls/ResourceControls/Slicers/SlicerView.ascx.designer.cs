namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers
{
	public partial class SlicerView
	{
		protected global::GarmeFen.Portal.Controls.QueryParameterContainer filterPane;

		protected global::GarmeFen.Portal.Controls.TemplateInstanceStack TemplateInstanceStack;

		protected global::System.Web.UI.HtmlControls.HtmlGenericControl divQueryPlaceholders;

		protected global::GarmeFen.Portal.Controls.DesignPlaceholderBin queryPlaceholderBin;

		protected global::GarmeFen.Portal.Controls.QueryPlaceholder slicerPlaceholder;
	}
}
