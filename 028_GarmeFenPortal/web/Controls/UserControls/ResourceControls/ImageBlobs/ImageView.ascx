<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ImageView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The image view: the controls ImageView binds (the image and, in design mode, its upload). --%>
<asp:Image ID="BlobImage" runat="server" />
<bi:Upload ID="ImageUpload" runat="server" OnUploadComplete="OnFileUploadComplete" OnUploadCanceled="OnFileUploadCanceled" />
