<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.UserControls.ResourceControls.ErrorView" %>
<%@ Register TagPrefix="bi" TagName="ErrorControl" Src="~/Controls/UserControls/ResourceControls/ErrorControls/ErrorControl.ascx" %>
<%-- The view shown when a resource's control can't be loaded: the error display ErrorView binds. --%>
<bi:ErrorControl ID="ErrorDisplay" runat="server" />
