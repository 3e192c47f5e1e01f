<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Events.ResourceChangedEvents.ResourceChangedEventView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The resource-changed event designer: the controls ResourceChangedEventView binds (the drop area listing the watched resources). --%>
<div id="ViewContent" runat="server">
    <bi:PelvazoUpdatePanel ID="ResourcesPanel" runat="server">
        <ContentTemplate>
            <div id="divResourceDrop" runat="server"></div>
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
</div>
