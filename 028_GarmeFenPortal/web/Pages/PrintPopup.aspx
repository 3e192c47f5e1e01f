<%@ Page Language="C#" Inherits="GarmeFen.Portal.Pages.PrintPopup" %>
<%-- The print popup: shows the generating message and, once loaded, goes on to the PDF (notifyReady, added to Head by PrintPopup). --%>
<!DOCTYPE html>
<html>
<head id="Head" runat="server">
    <title></title>
    <link id="LoadingSplashStyles" runat="server" rel="stylesheet" type="text/css" />
</head>
<body onload="notifyReady()">
    <div id="BodyMessage" runat="server"></div>
</body>
</html>
