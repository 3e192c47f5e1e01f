<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.PublicationRules.PublicationRuleView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="rte" Namespace="GarmeFen.Portal.Controls.UserControls.RichTextEditor" Assembly="GarmeFen.Portal" %>
<%-- The publication rule designer: the controls PublicationRuleView binds (the query placeholders and cube choice, the sender,
     recipients, channel, subject, attachments, run-as user, message and events, and the send and custom-folder triggers). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<asp:HiddenField ID="CustomFolderId" runat="server" />
<asp:Button ID="SelectCustomFolderButton" runat="server" OnClick="SelectCustomFolderButton_Click" style="display: none" />
<div id="PlaceholderWrapper" runat="server">
    <bi:PelvazoUpdatePanel ID="ConnectionsPanel" runat="server">
        <ContentTemplate>
            <div id="cubeSelection" runat="server">
                <asp:Label ID="Label1" runat="server" AssociatedControlID="cubeDropDownList" />
                <asp:DropDownList ID="cubeDropDownList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CubeDropDownList_SelectionChanged" />
            </div>
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
    <bi:QueryPlaceholder ID="filtersPlaceholder" runat="server" />
    <bi:DesignPlaceholderBin ID="DesignPlaceholderBin" runat="server" />
    <bi:QueryPlaceholder ID="recipientSlicersPlaceholder" runat="server" />
</div>
<div id="PublicationViewArea" runat="server">
    <bi:PelvazoUpdatePanel ID="MainPanel" runat="server">
        <ContentTemplate>
            <asp:Button ID="SendNowButton" runat="server" OnClick="SendNow_Click" />
            <table>
                <tr>
                    <td><asp:Label ID="FromLabel" runat="server" AssociatedControlID="From" /></td>
                    <td><asp:DropDownList ID="From" runat="server" AutoPostBack="true" /></td>
                </tr>
                <tr id="RecipientsContainer" runat="server">
                    <td colspan="2"><input type="hidden" id="RecipientsHiddenField" runat="server" /></td>
                </tr>
                <tr id="ChannelContainer" runat="server">
                    <td><asp:Label ID="ChannelLabel" runat="server" AssociatedControlID="SlackChannel" /></td>
                    <td><asp:TextBox ID="SlackChannel" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="SubjectLabel" runat="server" AssociatedControlID="txtSubject" /></td>
                    <td><asp:TextBox ID="txtSubject" runat="server" /></td>
                </tr>
                <tr>
                    <td><asp:Label ID="AttachmentsLabel" runat="server" /></td>
                    <td>
                        <bi:PelvazoUpdatePanel ID="AttachmentsPanel" runat="server">
                            <ContentTemplate>
                                <div id="divAttachments" runat="server"></div>
                            </ContentTemplate>
                        </bi:PelvazoUpdatePanel>
                    </td>
                </tr>
                <tr>
                    <td colspan="2"><span id="RunAsUser" runat="server"></span></td>
                </tr>
            </table>
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
    <bi:PelvazoUpdatePanel ID="MessagePanel" runat="server">
        <ContentTemplate>
            <div id="MessageBlockPanel" runat="server">
                <rte:RichTextEditor ID="RTOMessage" runat="server" />
            </div>
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
    <bi:PelvazoUpdatePanel ID="EventsPanel" runat="server">
        <ContentTemplate>
            <div id="divEvents" runat="server"></div>
        </ContentTemplate>
    </bi:PelvazoUpdatePanel>
</div>
