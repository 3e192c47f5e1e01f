<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.Slicers.SlicerView" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The slicer view: the controls SlicerView binds (its filter pane and the slicer's layers placeholder). --%>
<bi:TemplateInstanceStack ID="TemplateInstanceStack" runat="server" />
<bi:QueryParameterContainer ID="filterPane" runat="server" />
<div id="divQueryPlaceholders" runat="server">
    <bi:DesignPlaceholderBin ID="queryPlaceholderBin" runat="server" />
    <bi:QueryPlaceholder ID="slicerPlaceholder" runat="server" />
</div>
