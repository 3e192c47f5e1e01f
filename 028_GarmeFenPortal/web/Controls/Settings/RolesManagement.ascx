<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Settings.RolesManagement" %>
<%@ Register TagPrefix="dx" Namespace="DevExpress.Web.ASPxGridView" Assembly="DevExpress.Web.v10.2" %>
<%-- The organisation's roles: the role grid (a role's row is found by its localized name), adding a role, and the permission lists the client ticks for the focused role. --%>
<input type="hidden" id="RoleMappingsField" runat="server" />
<dx:ASPxGridView ID="RolesGridView" runat="server" KeyFieldName="LocalizedName" OnCustomDataCallback="RolesGridView_CustomDataCallback" OnCustomButtonCallback="RolesGridView_DeleteRole" OnCustomButtonInitialize="RolesGridView_InitializeButton">
    <Columns>
        <dx:GridViewDataColumn FieldName="LocalizedName" Caption="Roles" />
        <dx:GridViewCommandColumn>
            <CustomButtons>
                <dx:GridViewCommandColumnCustomButton ID="DeleteRole" Text="Delete" />
            </CustomButtons>
        </dx:GridViewCommandColumn>
    </Columns>
</dx:ASPxGridView>
<div>
    <asp:Label ID="NewRole" runat="server" Text="New role" />
    <asp:TextBox ID="NewRoleName" runat="server" />
    <asp:Button ID="AddNewRole" runat="server" Text="Add" OnClick="AddNewRole_Click" />
    <asp:Label ID="AddRoleMessage" runat="server" />
</div>
<asp:Repeater ID="PermissionTypes" runat="server" OnItemDataBound="PermissionTypes_ItemDataBound">
    <ItemTemplate>
        <asp:Repeater ID="PermissionActions" runat="server" OnItemDataBound="PermissionActions_ItemDataBound">
            <ItemTemplate>
                <div class="PermissionAction"><%# Eval("LocalizedPermissionAction") %></div>
                <asp:Repeater ID="DependentPermissionActions" runat="server">
                    <ItemTemplate><div class="DependentPermissionAction"><%# Eval("LocalizedPermissionAction") %></div></ItemTemplate>
                </asp:Repeater>
            </ItemTemplate>
        </asp:Repeater>
    </ItemTemplate>
</asp:Repeater>
<asp:Repeater ID="FolderPermissionActions" runat="server">
    <ItemTemplate><div class="FolderPermissionAction"><%# Eval("LocalizedPermissionAction") %></div></ItemTemplate>
</asp:Repeater>
<asp:PlaceHolder ID="PopupPlaceholder" runat="server" />
