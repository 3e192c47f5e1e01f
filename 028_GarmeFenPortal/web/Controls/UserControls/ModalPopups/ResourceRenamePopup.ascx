<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.ResourceRenamePopup" %>
<%-- Rename a resource: its name, description and notes in Container (the popup's client object). --%>
<asp:Panel ID="Container" runat="server">
    <div>
        <asp:Label ID="NameLabel" runat="server" AssociatedControlID="Name" Text="Name" />
        <asp:TextBox ID="Name" runat="server" />
    </div>
    <div>
        <asp:Label ID="DescriptionLabel" runat="server" AssociatedControlID="Description" Text="Description" />
        <asp:TextBox ID="Description" runat="server" />
    </div>
    <div>
        <asp:Label ID="NotesLabel" runat="server" AssociatedControlID="Notes" Text="Notes" />
        <asp:TextBox ID="Notes" runat="server" TextMode="MultiLine" />
    </div>
    <asp:Button ID="Ok" runat="server" Text="OK" OnClick="Ok_Click" />
    <asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="Cancel_Click" />
</asp:Panel>
