/*
 * Sends dispatch messages or client events to clients, addressed by session group, by page, or by
 * view state within a session. The two broadcast methods take no address at all.
 */
using Pelvazo.Web.Core.Api;
using Pelvazo.Web.Core.Resources;

namespace Pelvazo.Web.Core
{
    public interface IClientMessageSender
    {
        void SendDispatchMessageToSessionGroup(SessionId sessionId, DispatchMessage message);
        void SendEventToSessionGroup(SessionId sessionId, IClientEvent data);
        void SendEventToPage(PageKey pageKey, IClientEvent data);
        void BroadcastDispatchMessage(DispatchMessage message);
        void Broadcast(IClientEvent data);
        void SendEventToViewState(SessionId sessionId, ViewStateKey viewStateKey, IClientEvent data);
    }
}
