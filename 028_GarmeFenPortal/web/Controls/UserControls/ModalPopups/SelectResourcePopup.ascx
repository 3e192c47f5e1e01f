<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.SelectResourcePopup" %>
<%@ Register TagPrefix="tv" Namespace="GarmeFen.Portal.Controls.TreeViews.ResourceExplorers" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- Select a resource: the resource tree; a node click updates DisplayArea (the selected path and whether OK is enabled). --%>
<tv:ResourceTreeView ID="SelectResourceExplorerTree" runat="server" />
<bi:PelvazoUpdatePanel ID="DisplayArea" runat="server">
    <ContentTemplate>
        <asp:Label ID="SelectedLabel" runat="server" AssociatedControlID="SelectedTextBox" />
        <asp:TextBox ID="SelectedTextBox" runat="server" ReadOnly="true" />
        <asp:Button ID="Ok" runat="server" Text="OK" OnClick="OnOkButton_Click" />
        <asp:Button ID="Remove" runat="server" Text="Remove" OnClick="OnRemoveButton_Click" />
        <asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="OnCustomCancelButton_Click" />
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
