<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.CalculatedMembers.CalculatedMemberView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="rc" Namespace="GarmeFen.Portal.Controls.UserControls.ResourceControls" Assembly="GarmeFen.Portal" %>
<%-- The calculated member designer: the controls CalculatedMemberView binds (the query placeholders, the member's format,
     display folder and calculation order, and the preview pivot table). --%>
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<div id="divQueryPlaceholders" runat="server">
    <table>
        <tr>
            <td>
                <bi:QueryPlaceholder ID="parentQueryPlaceholder" runat="server" />
                <bi:QueryPlaceholder ID="measureGroupPlaceholder" runat="server" />
                <bi:QueryPlaceholder ID="overrideSetPlaceholder" runat="server" />
            </td>
            <td id="tdPlaceholderBin" runat="server">
                <bi:DesignPlaceholderBin ID="queryPlaceholderBin" runat="server" />
            </td>
            <td>
                <bi:QueryPlaceholder ID="membersPlaceholder" runat="server" />
            </td>
        </tr>
    </table>
</div>
<table id="propertiesTable" runat="server">
    <tr>
        <td><asp:Label ID="FormatLabel" runat="server" AssociatedControlID="Format" /></td>
        <td><asp:TextBox ID="Format" runat="server" AutoPostBack="true" OnTextChanged="Format_TextChanged" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="DisplayFolderLabel" runat="server" AssociatedControlID="DisplayFolder" /></td>
        <td><asp:TextBox ID="DisplayFolder" runat="server" /></td>
    </tr>
    <tr>
        <td><asp:Label ID="CalculationOrderLabel" runat="server" /></td>
        <td>
            <bi:JavaScriptBootstrap ID="calculationOrderBootstrap" runat="server" />
            <asp:HiddenField ID="CalculationOrderHiddenField" runat="server" />
        </td>
    </tr>
</table>
<rc:PivotTableInteractive ID="pivotTable" runat="server" />
