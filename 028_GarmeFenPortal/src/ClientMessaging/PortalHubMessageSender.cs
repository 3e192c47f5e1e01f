using Autofac.AttributeExtensions;
using Microsoft.AspNet.SignalR.Infrastructure;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ClientMessaging
{
    /// <summary>
    /// Sends client messages through the portal's hub (<see cref="PortalHub"/>) to browser connections: a session's
    /// connections are the SignalR group named by its session id, a page's the group of its page key, a view state's
    /// the group of its session id and view state key; a broadcast goes to every connection. Dispatch messages go to
    /// the clients' "dispatch" method, events to their "clientEvent" method, each as it stands. No client script is in
    /// the tree, so these group and method names are this class's own.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IClientMessageSender) })]
    public class PortalHubMessageSender : IClientMessageSender
    {
        private readonly IConnectionManager _connectionManager;

        public PortalHubMessageSender(IConnectionManager connectionManager)
        {
            _connectionManager = connectionManager;
        }

        private Microsoft.AspNet.SignalR.Hubs.IHubConnectionContext<dynamic> Clients =>
            _connectionManager.GetHubContext<PortalHub>().Clients;

        public void SendDispatchMessageToSessionGroup(SessionId sessionId, DispatchMessage message) =>
            Clients.Group(sessionId.Value).dispatch(message);

        public void SendEventToSessionGroup(SessionId sessionId, IClientEvent data) => Clients.Group(sessionId.Value).clientEvent(data);

        public void SendEventToPage(Pelvazo.Web.Core.PageKey pageKey, IClientEvent data) => Clients.Group(pageKey.Value).clientEvent(data);

        public void BroadcastDispatchMessage(DispatchMessage message) => Clients.All.dispatch(message);

        public void Broadcast(IClientEvent data) => Clients.All.clientEvent(data);

        public void SendEventToViewState(SessionId sessionId, ViewStateKey viewStateKey, IClientEvent data) =>
            Clients.Group(sessionId.Value + "." + viewStateKey.Value).clientEvent(data);
    }
}
