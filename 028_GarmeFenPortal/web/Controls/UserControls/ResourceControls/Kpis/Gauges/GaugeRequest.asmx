<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.UserControls.ResourceControls.Kpis.Gauges.GaugeRequest" %>
