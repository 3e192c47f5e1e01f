<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.QueryPlaceholders.PlaceholderTemplateGrid" %>
<%-- A placeholder's template picker: hovering DropDownIcon opens DropDownPanel, whose grid gets one template image an item (TemplateGrid_ItemDataBound). --%>
<div id="GridContainer" runat="server" class="PlaceholderTemplateGrid">
    <asp:Label ID="DropDownIcon" runat="server" CssClass="PlaceholderTemplateDropDown" />
    <asp:Panel ID="DropDownPanel" runat="server" CssClass="PlaceholderTemplatePopup">
        <asp:DataList ID="TemplateGrid" runat="server" RepeatDirection="Horizontal" OnItemDataBound="TemplateGrid_ItemDataBound">
            <ItemTemplate></ItemTemplate>
        </asp:DataList>
    </asp:Panel>
</div>
