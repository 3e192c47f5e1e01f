<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Settings.LicenseManagement" %>
<%-- The licence page (also shown as the licence-failure popup): the key choice, the request button, messages and the licence's restrictions. --%>
<fieldset id="NoLicenseFieldSet" runat="server" style="display:none">
    <asp:HyperLink ID="linkLicenseDownload" runat="server" />
    <asp:Label ID="LicenseFailures" runat="server" Visible="false" />
</fieldset>
<div>
    <asp:RadioButton ID="DefaultLicense" runat="server" GroupName="LicenseKind" AutoPostBack="true" Text="Default licence" />
    <asp:RadioButton ID="CustomLicense" runat="server" GroupName="LicenseKind" AutoPostBack="true" Text="Product key" />
    <asp:TextBox ID="txtClientGuid" runat="server" />
    <asp:Button ID="bRequestLicense" runat="server" Text="Request licence" OnClick="RequestLicense_Click" />
    <asp:Button ID="CloseButton" runat="server" Text="Close" Visible="false" OnClick="CloseButton_Click" />
</div>
<div id="divLicenseServiceUrl" runat="server" visible="false"></div>
<div id="divResults" runat="server" visible="false"></div>
<div id="PopupDisplayLimiter" runat="server">
    <asp:GridView ID="LicenseDetailsGridView" runat="server" />
</div>
