namespace GarmeFen.Portal.Controls.Settings
{
    public partial class UserSettings
    {
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl ProfileFieldSet;

        protected global::System.Web.UI.WebControls.Label Label1;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow SetProfileRow;

        protected global::System.Web.UI.WebControls.Label SelectedProfileLabel;

        protected global::System.Web.UI.WebControls.Button SetProfile;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl OrganizationFieldSet;

        protected global::System.Web.UI.WebControls.DropDownList OrganizationDropDownList;

        protected PelvazoUpdatePanel ProfileOptionsUpdatePanel;

        protected global::System.Web.UI.WebControls.Label SetHomepageLabel;

        protected global::System.Web.UI.WebControls.Label SelectedHomepageLabel;

        protected global::System.Web.UI.WebControls.Button SetHomepageButton;

        protected global::System.Web.UI.WebControls.Button ClearHomepageButton;

        protected global::System.Web.UI.HtmlControls.HtmlTableRow ViewPersonalFoldersRow;

        protected global::System.Web.UI.WebControls.DropDownList ViewPersonalFoldersDropDownList;

        protected global::System.Web.UI.WebControls.DropDownList ContentCulture;

        protected global::System.Web.UI.WebControls.DropDownList FormattingCulture;

        protected global::System.Web.UI.WebControls.TextBox EmailAddressTextBox;

        protected global::System.Web.UI.WebControls.RegularExpressionValidator EmailAddressTextBoxValidator;

        protected global::DevExpress.Web.ASPxEditors.ASPxDateEdit CurrentDateOverride;

        protected global::System.Web.UI.WebControls.Label ResetProfileLabel;

        protected global::System.Web.UI.WebControls.Button Reset;
    }
}
