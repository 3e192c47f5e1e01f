namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public partial class RichTextEditorPopup
    {
        protected global::System.Web.UI.WebControls.Label TitleLabel;

        protected global::GarmeFen.Portal.Controls.UserControls.RichTextEditor.RichTextEditor Editor;

        protected global::System.Web.UI.WebControls.Button Ok;

        protected global::System.Web.UI.WebControls.Button Remove;

        protected global::System.Web.UI.WebControls.Button Cancel;
    }
}
