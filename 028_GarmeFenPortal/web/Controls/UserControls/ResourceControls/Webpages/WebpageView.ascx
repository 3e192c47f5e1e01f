<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Webpages.WebpageView" %>
<%-- The web page view: the controls WebpageView binds (the address editor and the page's frame). --%>
<div id="divEditControls" runat="server">
    <asp:TextBox ID="UrlInput" runat="server" />
    <asp:Button ID="ForceRefresh" runat="server" OnClick="ForceRefresh_Click" />
    <asp:Label ID="UrlValid" runat="server" />
</div>
<div id="divViewControls" runat="server">
    <iframe id="UrlContent" runat="server"></iframe>
</div>
