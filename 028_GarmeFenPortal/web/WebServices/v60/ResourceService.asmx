<%@ WebService Language="C#" Class="GarmeFen.Portal.WebServices.v60.ResourceService" %>
