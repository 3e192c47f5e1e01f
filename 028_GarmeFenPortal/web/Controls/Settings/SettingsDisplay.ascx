<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Settings.SettingsDisplay" %>
<%-- The settings overview: one item a settings group; SettingsDisplay adds each task's link button to the item's taskTable. --%>
<asp:DataList ID="SettingsDataList" runat="server" OnItemDataBound="SettingsDataList_ItemDataBound" OnItemCommand="SettingsDataList_ItemCommand">
    <ItemTemplate>
        <div class="SettingsGroupTitle"><%# Eval("Title") %></div>
        <asp:Table ID="taskTable" runat="server" />
    </ItemTemplate>
</asp:DataList>
