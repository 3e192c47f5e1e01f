<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Settings.UserSettings" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="dx" Namespace="DevExpress.Web.ASPxEditors" Assembly="DevExpress.Web.v10.2" %>
<%-- The user's settings: the profile being edited, its organisation and the options UserSettings reads and writes for that organisation. --%>
<fieldset id="ProfileFieldSet" runat="server">
    <table>
        <tr id="SetProfileRow" runat="server">
            <td><asp:Label ID="Label1" runat="server" Text="Profile" /></td>
            <td><asp:Label ID="SelectedProfileLabel" runat="server" /></td>
            <td><asp:Button ID="SetProfile" runat="server" Text="Change" OnClick="SetProfile_Click" /></td>
        </tr>
    </table>
</fieldset>
<fieldset id="OrganizationFieldSet" runat="server">
    <asp:DropDownList ID="OrganizationDropDownList" runat="server" AutoPostBack="true" DataTextField="LocalizedName" DataValueField="Id" OnSelectedIndexChanged="OrganizationDropDownList_SelectedIndexChanged" />
</fieldset>
<bi:PelvazoUpdatePanel ID="ProfileOptionsUpdatePanel" runat="server">
    <ContentTemplate>
        <table>
            <tr>
                <td><asp:Label ID="SetHomepageLabel" runat="server" Text="Homepage" /></td>
                <td><asp:Label ID="SelectedHomepageLabel" runat="server" /></td>
                <td>
                    <asp:Button ID="SetHomepageButton" runat="server" Text="Set" OnClick="SetHomepageButton_Click" />
                    <asp:Button ID="ClearHomepageButton" runat="server" Text="Clear" OnClick="ClearHomepageButton_Click" />
                </td>
            </tr>
            <tr id="ViewPersonalFoldersRow" runat="server">
                <td>Personal folders</td>
                <td><asp:DropDownList ID="ViewPersonalFoldersDropDownList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ViewPersonalFoldersDropDownList_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td>Language</td>
                <td><asp:DropDownList ID="ContentCulture" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ContentCulture_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td>Formatting</td>
                <td><asp:DropDownList ID="FormattingCulture" runat="server" AutoPostBack="true" OnSelectedIndexChanged="FormattingCulture_SelectedIndexChanged" /></td>
            </tr>
            <tr>
                <td>E-mail</td>
                <td>
                    <asp:TextBox ID="EmailAddressTextBox" runat="server" AutoPostBack="true" OnTextChanged="EmailAddressTextBox_TextChanged" />
                    <asp:RegularExpressionValidator ID="EmailAddressTextBoxValidator" runat="server" ControlToValidate="EmailAddressTextBox" ValidationExpression="[^@\s]+@[^@\s]+" Display="Dynamic" Text="*" />
                </td>
            </tr>
            <tr>
                <td>Working date</td>
                <td><dx:ASPxDateEdit ID="CurrentDateOverride" runat="server" OnDateChanged="CurrentDateOverride_DateChanged" /></td>
            </tr>
            <tr>
                <td><asp:Label ID="ResetProfileLabel" runat="server" Text="Reset to defaults" /></td>
                <td><asp:Button ID="Reset" runat="server" Text="Reset" OnClick="Reset_Click" /></td>
            </tr>
        </table>
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
