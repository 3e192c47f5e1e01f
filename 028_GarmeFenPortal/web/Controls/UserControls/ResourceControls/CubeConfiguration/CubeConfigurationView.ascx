<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.CubeConfiguration.CubeConfigurationView" %>
<%-- The cube configuration designer: the controls CubeConfigurationView binds (the perspectives the client posts back and its advanced options). --%>
<input type="hidden" id="perspectivesJson" runat="server" />
<div id="advancedOptions" runat="server"></div>
