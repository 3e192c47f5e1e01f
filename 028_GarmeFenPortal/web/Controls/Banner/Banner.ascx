<%@ Control Language="C#" Inherits="GarmeFen.Portal.Controls.Banner" %>
<%@ Register TagPrefix="bi" Namespace="GarmeFen.Portal.Controls" Assembly="GarmeFen.Portal" %>
<%-- The portal's banner: the controls Banner binds (the client banner components are added to AngularBanner). --%>
<div id="AngularBanner" runat="server" class="banner"></div>
<bi:AngularRibbonManager ID="angularRibbonManager" runat="server" />
<bi:PelvazoOptionItemEventManager ID="pelvazoOptionItemEventManager" runat="server" />
