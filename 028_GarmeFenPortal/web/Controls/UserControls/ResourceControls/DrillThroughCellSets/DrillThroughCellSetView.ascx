<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSetView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="rc" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="chart" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts" Assembly="GarmeFen.Portal" %>
<%-- The drill-through designer: the controls DrillThroughCellSetView binds (the query placeholders, the filter pane, the chart and pivot table). --%>
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<asp:PlaceHolder ID="conditionalFormatting3DViewPlaceholder" runat="server" />
<div id="topPlaceholdersOuter" runat="server">
    <div id="slicersPlaceholderDiv" runat="server">
        <bi:QueryPlaceholder ID="slicersPlaceholder" runat="server" />
    </div>
    <bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
    <bi:QueryPlaceholder ID="measureGroupPlaceholder" runat="server" />
    <div id="shapesPlaceholderDiv" runat="server">
        <img id="shapesImage" runat="server" alt="" />
        <bi:ResourcePlaceholder ID="shapesPlaceholder" runat="server" />
    </div>
    <bi:DesignPlaceholderBin ID="queryPlaceholderBin" runat="server" />
    <bi:QueryPlaceholder ID="axis0Placeholder" runat="server" />
</div>
<bi:PelvazoUpdatePanel ID="chartPanel" runat="server">
    <ContentTemplate>
        <chart:ChartView ID="chartView" runat="server" />
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
<bi:PelvazoUpdatePanel ID="pivotTablePanel" runat="server">
    <ContentTemplate>
        <rc:PivotTableInteractive ID="pivotTableView" runat="server" />
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
<bi:PelvazoUpdatePanel ID="noViewsPanel" runat="server">
    <ContentTemplate>
        <asp:Panel ID="noViewsView" runat="server">
            <asp:Literal ID="noViewsLabel" runat="server" />
        </asp:Panel>
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
