<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.TableOfContentsPopup" %>
<%-- The report pack's table of contents: one row an entry (its id, whether it is included, its contents text), read back by Ok_Click. --%>
<table>
    <asp:Repeater ID="TOC" runat="server">
        <ItemTemplate>
            <tr>
                <td>
                    <asp:HiddenField ID="Id" runat="server" Value='<%# Eval("Id") %>' />
                    <asp:CheckBox ID="Included" runat="server" Checked='<%# Eval("Included") %>' Text='<%# Eval("ResourceName") %>' />
                </td>
                <td><asp:TextBox ID="TocValue" runat="server" Text='<%# Eval("TocValue") %>' /></td>
            </tr>
        </ItemTemplate>
    </asp:Repeater>
</table>
<asp:Button ID="OkButton" runat="server" Text="OK" OnClick="Ok_Click" />
<asp:Button ID="CancelButton" runat="server" Text="Cancel" OnClick="Cancel_Click" />
