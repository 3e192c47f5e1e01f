<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ColorPicker.ColorSelector" %>
<%-- The global colour picker: the controls ColorSelector binds; the swatch table is built into SwatchSelectorPlaceholder. --%>
<div class="colorDefault">
    <div id="DefaultColor" runat="server" class="colorDefaultSwatch"></div>
    <asp:Label ID="DefaultLabel" runat="server" />
</div>
<asp:PlaceHolder ID="SwatchSelectorPlaceholder" runat="server" />
<div class="colorMore">
    <asp:Label ID="MoreColorsLabel" runat="server" />
</div>
