<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ColorPicker.ColorButton" %>
<%-- A colour button: the preview swatch and the hidden field holding the selected colour; the shared colour selector opens from it. --%>
<span id="ColorButtonPreview" runat="server" class="colorButtonPreview"></span>
<input type="hidden" id="ColorField" runat="server" />
