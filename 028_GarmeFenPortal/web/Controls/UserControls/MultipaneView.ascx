<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.MultipaneView" %>
<%-- The panes: MultipaneView fills divPanes with one update panel per pane slot. --%>
<div id="divPanes" runat="server" class="multipaneView"></div>
