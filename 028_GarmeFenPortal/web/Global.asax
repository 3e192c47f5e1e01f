<%@ Application Codebehind="Global.asax.cs" Inherits="GarmeFen.Portal.Global" Language="C#" %>
