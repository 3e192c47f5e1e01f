using Autofac.AttributeExtensions;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Infrastructure;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.ClientMessaging
{
    /// <summary>
    /// Sends messages and events to the browser through the portal's SignalR hub (<see cref="PortalHub"/>). A session,
    /// a page and a view state of a session are each a hub group, named by <see cref="SessionGroup"/>,
    /// <see cref="PageGroup"/> and <see cref="ViewStateGroup"/>; broadcasts go to every connected client. Dispatch
    /// messages call the client's <c>dispatch(message)</c>, events its <c>clientEvent(eventTypeName, data)</c>. The hub
    /// context is fetched on each call, as <see cref="Helpers.SignalRActivityLogRepository"/> does.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IClientMessageSender) })]
    public class SignalRClientMessageSender : IClientMessageSender
    {
        private readonly IConnectionManager _connectionManager;

        public SignalRClientMessageSender(IConnectionManager connectionManager)
        {
            _connectionManager = connectionManager;
        }

        public static string SessionGroup(SessionId sessionId) => "session:" + sessionId.Value;

        public static string PageGroup(Pelvazo.Web.Core.PageKey pageKey) => "page:" + pageKey.Value;

        public static string ViewStateGroup(SessionId sessionId, ViewStateKey viewStateKey) => "viewstate:" + sessionId.Value + ":" + viewStateKey.Value;

        private IHubContext Hub => _connectionManager.GetHubContext<PortalHub>();

        public void SendDispatchMessageToSessionGroup(SessionId sessionId, DispatchMessage message) => Hub.Clients.Group(SessionGroup(sessionId)).dispatch(message);

        public void SendEventToSessionGroup(SessionId sessionId, IClientEvent data) => SendEvent(Hub.Clients.Group(SessionGroup(sessionId)), data);

        public void SendEventToPage(Pelvazo.Web.Core.PageKey pageKey, IClientEvent data) => SendEvent(Hub.Clients.Group(PageGroup(pageKey)), data);

        public void BroadcastDispatchMessage(DispatchMessage message) => Hub.Clients.All.dispatch(message);

        public void Broadcast(IClientEvent data) => SendEvent(Hub.Clients.All, data);

        public void SendEventToViewState(SessionId sessionId, ViewStateKey viewStateKey, IClientEvent data) => SendEvent(Hub.Clients.Group(ViewStateGroup(sessionId, viewStateKey)), data);

        private static void SendEvent(dynamic clients, IClientEvent data) => clients.clientEvent(data.GetType().Name, data);
    }
}
