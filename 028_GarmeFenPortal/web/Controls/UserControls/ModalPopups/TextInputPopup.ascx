<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.TextInputPopup" %>
<%-- A one-line text prompt: the caller's label and initial text, OK and Cancel. --%>
<asp:Label ID="InputLabel" runat="server" AssociatedControlID="InputText" />
<asp:TextBox ID="InputText" runat="server" />
<asp:Button ID="Ok" runat="server" Text="OK" OnClick="Ok_Click" />
<asp:Button ID="Cancel" runat="server" Text="Cancel" OnClick="Cancel_Click" />
