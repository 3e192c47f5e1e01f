<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.UserControls.Resolutions.ResolutionService" %>
