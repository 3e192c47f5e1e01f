<%@ WebService Language="C#" Class="GarmeFen.Portal.WebServices.ResourceWebService" %>
