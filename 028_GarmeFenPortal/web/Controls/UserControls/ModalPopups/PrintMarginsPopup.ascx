<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ModalPopups.PrintMarginsPopup" %>
<%-- The print margins: four whole-number margins around the page preview image, each checked by its range validator before OK. --%>
<table>
    <tr>
        <td></td>
        <td>
            <asp:TextBox ID="Top" runat="server" />
            <asp:RangeValidator ID="TopValidator" runat="server" ControlToValidate="Top" Type="Integer" MinimumValue="0" MaximumValue="10000" Display="Dynamic" Text="*" />
        </td>
        <td></td>
    </tr>
    <tr>
        <td>
            <asp:TextBox ID="Left" runat="server" />
            <asp:RangeValidator ID="LeftValidator" runat="server" ControlToValidate="Left" Type="Integer" MinimumValue="0" MaximumValue="10000" Display="Dynamic" Text="*" />
        </td>
        <td><asp:Image ID="Margins" runat="server" /></td>
        <td>
            <asp:TextBox ID="Right" runat="server" />
            <asp:RangeValidator ID="RightValidator" runat="server" ControlToValidate="Right" Type="Integer" MinimumValue="0" MaximumValue="10000" Display="Dynamic" Text="*" />
        </td>
    </tr>
    <tr>
        <td></td>
        <td>
            <asp:TextBox ID="Bottom" runat="server" />
            <asp:RangeValidator ID="BottomValidator" runat="server" ControlToValidate="Bottom" Type="Integer" MinimumValue="0" MaximumValue="10000" Display="Dynamic" Text="*" />
        </td>
        <td></td>
    </tr>
</table>
<asp:Button ID="Ok" runat="server" Text="OK" OnClick="CustomOk_Click" />
<asp:Button ID="Cancel" runat="server" Text="Cancel" CausesValidation="false" OnClick="CustomCancel_Click" />
