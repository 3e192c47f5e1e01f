<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.UserControls.ResourceControls.Dashboards.DashboardWebServices" %>
