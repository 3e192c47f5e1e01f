<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ThemeView" %>
<%-- The theme designer: ThemeView binds no server control; the client draws the theme from its script descriptor. --%>
