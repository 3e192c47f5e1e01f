<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.RichTextObjects.RichTextObjectView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%@ Register TagPrefix="rte" Namespace="GarmeFen.Portal.Controls.UserControls.RichTextEditor" Assembly="GarmeFen.Portal" %>
<%-- The rich text view: the controls RichTextObjectView binds (the filter pane, the evaluated text and, in design mode, its editor). --%>
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<div id="StaticRichText" runat="server">
    <div id="StaticRichTextContent" runat="server"></div>
</div>
<rte:RichTextEditor ID="Editor" runat="server" />
