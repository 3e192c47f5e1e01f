/*
 * Same signature as the view-state sender; sends one client event for the session.
 */
#nullable enable

using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.ClientMessaging
{
    public interface ISessionMessageSender
    {
        void SendEvent(IClientEvent data);
    }
}
