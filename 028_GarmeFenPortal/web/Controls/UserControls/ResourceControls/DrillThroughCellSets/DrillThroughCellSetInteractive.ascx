<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.DrillThroughCellSetInteractive" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="rc" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="chart" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts" Assembly="GarmeFen.Portal" %>
<%-- The drill-through viewer: the controls DrillThroughCellSetInteractive binds (the filter pane, the chart and pivot table). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<chart:ChartView ID="chartView" runat="server" />
<rc:PivotTableInteractive ID="pivotTableView" runat="server" />
<asp:Panel ID="noViewsView" runat="server">
    <asp:Literal ID="noViewsLabel" runat="server" />
</asp:Panel>
