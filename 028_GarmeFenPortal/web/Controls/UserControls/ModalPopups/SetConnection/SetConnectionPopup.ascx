<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.SetConnection.SetConnectionPopup" %>
<%-- The connection picker: server, database and cube lists (filled by the popup's client object on ConnectionPopup); the database and cube rows show only for a resource that needs a cube. --%>
<div id="ConnectionPopup" runat="server">
    <div>
        <asp:Label ID="ServerLabel" runat="server" AssociatedControlID="dataSourceList" />
        <asp:DropDownList ID="dataSourceList" runat="server" />
    </div>
    <div id="CatalogArea" runat="server">
        <asp:Label ID="Catalog" runat="server" AssociatedControlID="catalogList" />
        <asp:DropDownList ID="catalogList" runat="server" />
    </div>
    <div id="CubeArea" runat="server">
        <asp:Label ID="Cube" runat="server" AssociatedControlID="cubeList" />
        <asp:DropDownList ID="cubeList" runat="server" />
    </div>
    <asp:Button ID="okButton" runat="server" Text="OK" OnClick="OkButton_Click" />
    <asp:Button ID="cancelButton" runat="server" Text="Cancel" OnClick="CancelButton_Click" />
</div>
