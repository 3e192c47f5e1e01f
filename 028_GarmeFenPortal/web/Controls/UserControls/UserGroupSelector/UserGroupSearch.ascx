<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.UserGroupSelector.UserGroupSearch" %>
<%@ Register TagPrefix="dx" Namespace="DevExpress.Web.ASPxGridView" Assembly="DevExpress.Web.v10.2" %>
<%-- The user and group search: the filter (its values are UserGroupSearchText's labels), refresh, and the member grid whose first column is captioned by the filter. --%>
<asp:RadioButtonList ID="UserGroupFilter" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="UserGroupFilter_SelectionChanged">
    <asp:ListItem Text="Both" Value="Both" Selected="true" />
    <asp:ListItem Text="Users" Value="Users" />
    <asp:ListItem Text="Groups" Value="Groups" />
</asp:RadioButtonList>
<asp:ImageButton ID="RefreshButton" runat="server" OnClick="RefreshButton_Click" />
<dx:ASPxGridView ID="UserGroupGridView" runat="server" FilterExpression="">
    <Columns>
        <dx:GridViewDataColumn FieldName="FullName" />
        <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
    </Columns>
</dx:ASPxGridView>
