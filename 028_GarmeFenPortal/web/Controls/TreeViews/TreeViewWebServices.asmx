<%@ WebService Language="C#" Class="GarmeFen.Portal.Controls.TreeViews.TreeViewWebServices" %>
