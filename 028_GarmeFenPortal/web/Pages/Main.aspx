<%@ Page Language="C#" MasterPageFile="~/Pages/BI.Master" Inherits="GarmeFen.Portal.Main" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="bi" TagName="PortalBody" Src="~/Controls/UserControls/PortalBody.ascx" %>
<%-- The portal's Web Forms page in its plainest working form: the controls Main.aspx.designer.cs binds. --%>
<asp:Content ID="MainHead" ContentPlaceHolderID="Hph" runat="server">
    <link id="favicon" runat="server" rel="shortcut icon" />
    <link id="safariShortcutIcon" runat="server" rel="apple-touch-icon" />
</asp:Content>
<asp:Content ID="MainContent" ContentPlaceHolderID="Mcph" runat="server">
    <asp:ScriptManagerProxy ID="MainScriptManagerProxy" runat="server" />
    <bi:PelvazoUpdatePanel ID="MainContentUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <bi:PortalBody ID="portalBody" runat="server" />
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
</asp:Content>
