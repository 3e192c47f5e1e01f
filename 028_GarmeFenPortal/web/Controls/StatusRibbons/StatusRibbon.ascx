<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.StatusRibbons.StatusRibbon" %>
<%-- The status (error) ribbon: the controls StatusRibbon binds; its messages are shown by its client component. --%>
<div id="StatusRibbonWrapper" runat="server" class="statusRibbon">
    <div id="divContent" runat="server" class="statusRibbonContent"></div>
</div>
