<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportPacks.ReportPackView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="ajax" Namespace="AjaxControlToolkit" Assembly="AjaxControlToolkit" %>
<%-- The report pack view: the controls ReportPackView binds (the query placeholders, the cube choice, the drop target and
     the list of the pack's items, each item's table read by ReportPackReorderList_ItemDataBound). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<div id="PlaceholderWrapper" runat="server">
    <div id="cubeSelection" runat="server">
        <asp:Label ID="LabelCube" runat="server" AssociatedControlID="cubeDropDownList" />
        <asp:DropDownList ID="cubeDropDownList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CubeDropDownList_SelectionChanged" />
    </div>
    <bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
    <bi:QueryPlaceholder ID="slicersPlaceholder" runat="server" />
    <bi:DesignPlaceholderBin ID="DesignPlaceholderBin" runat="server" />
    <bi:QueryPlaceholder ID="repeatByPlaceholder" runat="server" />
</div>
<div id="divResourceDropTarget" runat="server">
    <asp:Label ID="DragHereLabel" runat="server" />
</div>
<bi:PelvazoUpdatePanel ID="ResourceListPanel" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="selectedId" runat="server" />
        <ajax:ReorderList ID="ReportPackReorderList" runat="server" OnItemDataBound="ReportPackReorderList_ItemDataBound"
            OnDeleteCommand="ReportPackReorderList_ItemDelete" OnItemReorder="ReportPackReorderList_ItemReorder">
            <ItemTemplate>
                <table id="ItemTable" runat="server">
                    <tr>
                        <td><img id="ItemIcon" runat="server" alt="" /></td>
                        <td><span id="ItemLabel" runat="server"></span></td>
                        <td><asp:Panel ID="ItemTemplatePlaceholder" runat="server" /></td>
                    </tr>
                </table>
            </ItemTemplate>
        </ajax:ReorderList>
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
<asp:PlaceHolder ID="PopupPlaceholder" runat="server" />
