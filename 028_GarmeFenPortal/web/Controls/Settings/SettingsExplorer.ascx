<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Settings.SettingsExplorer" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The settings pane: SettingsExplorer loads the overview (SettingsDisplay.ascx) or the chosen settings page into settingsContentPlaceHolder. --%>
<bi:PelvazoUpdatePanel ID="SettingsUpdatePanel" runat="server">
    <ContentTemplate>
        <div id="settingsContentPlaceHolder" runat="server" class="settingsContent"></div>
    </ContentTemplate>
</bi:PelvazoUpdatePanel>
