namespace GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks
{
    public partial class ReportPackView
    {
        protected global::GarmeFen.Portal.Controls.QueryParameterContainer filterPane;

        protected global::GarmeFen.Portal.Controls.TemplateInstanceStack TemplateInstanceStack;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl PlaceholderWrapper;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl cubeSelection;

        protected global::System.Web.UI.WebControls.Label LabelCube;

        protected global::System.Web.UI.WebControls.DropDownList cubeDropDownList;

        protected global::GarmeFen.Portal.Controls.QueryPlaceholder filtersPlaceholder;

        protected global::GarmeFen.Portal.Controls.QueryPlaceholder slicersPlaceholder;

        protected global::GarmeFen.Portal.Controls.DesignPlaceholderBin DesignPlaceholderBin;

        protected global::GarmeFen.Portal.Controls.QueryPlaceholder repeatByPlaceholder;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl divResourceDropTarget;

        protected global::System.Web.UI.WebControls.Label DragHereLabel;

        protected global::GarmeFen.Portal.Controls.PelvazoUpdatePanel ResourceListPanel;

        protected global::System.Web.UI.WebControls.HiddenField selectedId;

        protected global::AjaxControlToolkit.ReorderList ReportPackReorderList;

        protected global::System.Web.UI.WebControls.PlaceHolder PopupPlaceholder;
    }
}
