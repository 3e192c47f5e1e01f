<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.SelectSecurityPrincipalPopup" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="bi" TagName="UserGroupSearch" Src="~/Controls/UserControls/UserGroupSelector/UserGroupSearch.ascx" %>
<%-- Select a user or group: the search grid (OK returns its first selected member). --%>
<bi:PelvazoUpdatePanel ID="selectSecurityPrincipalUpdatePanel" runat="server">
    <ContentTemplate>
        <bi:UserGroupSearch ID="UserGroupSearcher" runat="server" />
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
<asp:Button ID="Ok" runat="server" Text="OK" OnClick="OnOkButton_Click" />
<asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="OnCancelButton_Click" />
