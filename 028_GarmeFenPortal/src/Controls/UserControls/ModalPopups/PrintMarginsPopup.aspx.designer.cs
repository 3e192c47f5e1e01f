namespace GarmeFen.Portal.Controls.UserControls.ModalPopups
{
    public partial class PrintMarginsPopup
    {
        protected global::System.Web.UI.WebControls.TextBox Top;

        protected global::System.Web.UI.WebControls.RangeValidator TopValidator;

        protected global::System.Web.UI.WebControls.TextBox Left;

        protected global::System.Web.UI.WebControls.RangeValidator LeftValidator;

        protected global::System.Web.UI.WebControls.Image Margins;

        protected global::System.Web.UI.WebControls.TextBox Right;

        protected global::System.Web.UI.WebControls.RangeValidator RightValidator;

        protected global::System.Web.UI.WebControls.TextBox Bottom;

        protected global::System.Web.UI.WebControls.RangeValidator BottomValidator;

        protected global::System.Web.UI.WebControls.Button Ok;

        protected global::System.Web.UI.WebControls.Button Cancel;
    }
}
