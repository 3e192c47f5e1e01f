<%@ Page Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ReportingServicesReports.RSRedirectorPage" %>
<%-- The Reporting Services frame: RSRedirectorPage adds the form that posts the report's parameters to the report server into formPlaceholder. --%>
<!DOCTYPE html>
<html>
<head><title></title></head>
<body>
    <form id="aspNetForm" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="displayLabel" runat="server" />
        <asp:Image ID="spinnerImage" runat="server" Visible="false" />
    </form>
    <asp:PlaceHolder ID="formPlaceholder" runat="server" />
</body>
</html>
