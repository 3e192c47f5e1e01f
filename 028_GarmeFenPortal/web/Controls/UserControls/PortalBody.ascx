<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.PortalBody" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="bi" TagName="MultipaneView" Src="~/Controls/UserControls/MultipaneView.ascx" %>
<%@ Register TagPrefix="bi" TagName="ColorSelector" Src="~/Controls/UserControls/ColorPicker/ColorSelector.ascx" %>
<%-- The portal body: the controls PortalBody binds (navigation pane, tab strip, panes, design bar, copilot chat). --%>
<div id="divRE" runat="server" class="portalBody">
    <div id="navPane" runat="server" class="navPane">
        <div id="navPaneContainer" runat="server" class="navPaneContainer"></div>
    </div>
    <bi:ReactBootstrapControl ID="designBar" runat="server" NamespacedComponent="Pelvazo.DesignBar" />
    <bi:PortalTabStrip ID="portalTabStrip" runat="server" />
    <div id="multipaneViewContainer" runat="server" class="multipaneViewContainer">
        <bi:MultipaneView ID="multipaneView" runat="server" />
    </div>
    <bi:ReactBootstrapControl ID="copilotChat" runat="server" NamespacedComponent="Pelvazo.CopilotChat" />
</div>
<bi:PelvazoUpdatePanel ID="globalBitsPanel" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <bi:ColorSelector ID="ColorPickerPopup" runat="server" />
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
