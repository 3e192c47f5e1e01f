<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The Web Forms dashboard designer: the controls DashboardView binds (the slicer and filter panel of the selected cells); the cells are drawn by the client through DashboardWebServices. --%>
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<div class="dashboardPlaceholders">
    <bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
    <bi:QueryPlaceholder ID="slicersPlaceholder" runat="server" />
</div>
