<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.RichTextEditorPopup" %>
<%@ Register TagPrefix="rte" Namespace="GarmeFen.Portal.Controls.UserControls.RichTextEditor" Assembly="GarmeFen.Portal" %>
<%-- The rich text popup: its title, the editor and the OK, Remove and Cancel buttons. --%>
<asp:Label ID="TitleLabel" runat="server" />
<rte:RichTextEditor ID="Editor" runat="server" />
<asp:Button ID="Ok" runat="server" Text="OK" OnClick="Ok_Click" />
<asp:Button ID="Remove" runat="server" Text="Remove" OnClick="Remove_Click" />
<asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="Cancel_Click" />
