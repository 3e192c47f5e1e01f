<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.QueryPlaceholderService" %>
