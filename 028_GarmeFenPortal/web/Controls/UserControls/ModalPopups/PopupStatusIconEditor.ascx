<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.PopupStatusIconEditor" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The status icon editor: the icon tree to drag images from and EditorTable, which PopupStatusIconEditor fills with one row an icon and its threshold. --%>
<asp:Panel ID="OuterPanel" runat="server">
    <bi:PelvazoUpdatePanel ID="PopupUpdatePanel" runat="server">
        <ContentTemplate>
            <asp:Label ID="SelectResourceTitleLabel" runat="server" Text="Icons" />
            <bi:TreeView ID="IconExplorer" runat="server" />
            <asp:Table ID="EditorTable" runat="server" />
            <asp:Button ID="Ok" runat="server" Text="OK" OnClick="OnOkButton_Click" />
            <asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="OnCancelButton_Click" />
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
</asp:Panel>
