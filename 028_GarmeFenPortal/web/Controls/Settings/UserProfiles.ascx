<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Settings.UserProfiles" %>
<%@ Register TagPrefix="dx" Namespace="DevExpress.Web.ASPxGridView" Assembly="DevExpress.Web.v10.2" %>
<%-- The user profiles: the profile statistics, and the grid of users (delete button; a row's detail grid lists the user's resources, filled by UserDetailGridView_DataSelect from the master row). --%>
<div id="Statistics" runat="server">
    <table>
        <tr id="UserCountRow" runat="server">
            <td>Users</td>
            <td><asp:Label ID="ProfileStatistics_UserCount" runat="server" /></td>
        </tr>
        <tr id="ViewerCountRow" runat="server">
            <td>Viewers</td>
            <td><asp:Label ID="ProfileStatistics_ViewerCount" runat="server" /></td>
        </tr>
    </table>
</div>
<dx:ASPxGridView ID="UserGridView" runat="server" OnCustomButtonCallback="UserGridView_DeleteUser">
    <Columns>
        <dx:GridViewDataColumn FieldName="FullName" Caption="User" />
        <dx:GridViewDataColumn FieldName="LicenseUserType" Caption="User type" />
        <dx:GridViewDataColumn FieldName="Roles" Caption="Roles" />
        <dx:GridViewDataColumn FieldName="OrganizationName" Caption="Organization" />
        <dx:GridViewDataColumn Caption="Resources">
            <DataItemTemplate>
                <dx:ASPxGridView ID="UserDetailGridView" runat="server" OnBeforePerformDataSelect="UserDetailGridView_DataSelect">
                    <Columns>
                        <dx:GridViewDataColumn FieldName="ResourcePath" Caption="Resource" />
                        <dx:GridViewDataColumn FieldName="ResourceType" Caption="Type" />
                        <dx:GridViewDataColumn FieldName="FolderPermissions" Caption="Permissions" />
                    </Columns>
                </dx:ASPxGridView>
            </DataItemTemplate>
        </dx:GridViewDataColumn>
        <dx:GridViewCommandColumn>
            <CustomButtons>
                <dx:GridViewCommandColumnCustomButton ID="DeleteUser" Text="Delete" />
            </CustomButtons>
        </dx:GridViewCommandColumn>
    </Columns>
</dx:ASPxGridView>
