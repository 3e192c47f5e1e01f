<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.AnalysisInteractive" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="rc" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="chart" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls.Charts" Assembly="GarmeFen.Portal" %>
<%-- The analysis viewer: the controls AnalysisInteractive binds (the filter pane, the chart and pivot table). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<asp:PlaceHolder ID="conditionalFormatting3DViewPlaceholder" runat="server" />
<chart:ChartView ID="chartView" runat="server" />
<rc:PivotTableInteractive ID="pivotTableView" runat="server" />
<asp:Panel ID="noViewsView" runat="server">
    <asp:Literal ID="noViewsLabel" runat="server" />
</asp:Panel>
