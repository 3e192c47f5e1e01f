namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public partial class PopupStatusIconEditor
    {
        protected global::System.Web.UI.WebControls.Panel OuterPanel;

        protected PelvazoUpdatePanel PopupUpdatePanel;

        protected global::System.Web.UI.WebControls.Label SelectResourceTitleLabel;

        protected TreeView IconExplorer;

        protected global::System.Web.UI.WebControls.Table EditorTable;

        protected global::System.Web.UI.WebControls.Button Ok;

        protected global::System.Web.UI.WebControls.Button Cancel;
    }
}
