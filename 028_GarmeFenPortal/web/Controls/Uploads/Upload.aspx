<%@ Page Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.Upload" %>
<%-- The upload page (in a frame of Controls/Upload): the posted file is stored in the session and its key (or an empty GUID and the error) returned in the hidden fields. --%>
<!DOCTYPE html>
<html>
<head><title></title></head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <asp:HiddenField ID="errorMessage" runat="server" />
        <asp:HiddenField ID="sessionKey" runat="server" />
        <asp:FileUpload ID="fileUpload" runat="server" />
        <asp:Button ID="doUpload" runat="server" Text="Upload" OnClick="DoUpload_Click" />
    </form>
</body>
</html>
