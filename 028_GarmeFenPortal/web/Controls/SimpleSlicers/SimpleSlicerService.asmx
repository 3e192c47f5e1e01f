<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.SimpleSlicers.SimpleSlicerService" %>
