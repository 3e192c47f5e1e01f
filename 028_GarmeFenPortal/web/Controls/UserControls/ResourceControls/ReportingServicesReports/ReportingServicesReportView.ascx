<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports.ReportingServicesReportView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The Reporting Services report view: the controls ReportingServicesReportView binds (the filter pane and placeholder, the report's address and its load button). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<bi:DesignPlaceholderBin ID="queryPlaceholderBin" runat="server" />
<bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
<asp:TextBox ID="txtReportUrl" runat="server" />
<asp:Button ID="loadReportButton" runat="server" OnClick="LoadReport_Click" />
