<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.CubeChangedEvents.CubeChangedEventView" %>
<%-- The cube-changed event designer: the controls CubeChangedEventView binds (the watched data source, database and cube, and when it last changed). --%>
<table>
    <tr><td><asp:Literal ID="dataSource" runat="server" /></td></tr>
    <tr><td><asp:Literal ID="database" runat="server" /></td></tr>
    <tr><td><asp:Literal ID="cube" runat="server" /></td></tr>
    <tr><td><asp:Literal ID="lastChanged" runat="server" /></td></tr>
</table>
