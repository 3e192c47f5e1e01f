<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.QueryParameters.SimpleParameters.SimpleParameterService" %>
