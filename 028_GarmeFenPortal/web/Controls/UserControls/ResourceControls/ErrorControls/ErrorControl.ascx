<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ErrorControl" %>
<%-- The error shown in place of a resource: the controls ErrorControl binds (its image and message). --%>
<table id="ErrorTable" runat="server">
    <tr>
        <td><img id="ErrorImage" runat="server" alt="" /></td>
        <td><asp:Label ID="ErrorMessage" runat="server" /></td>
    </tr>
</table>
