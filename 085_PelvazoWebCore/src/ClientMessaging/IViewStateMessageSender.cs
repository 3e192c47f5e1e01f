/*
 * Same signature as the session sender; sends one client event for the view state.
 */
#nullable enable

using Pelvazo.Web.Core.Api;

namespace Pelvazo.Web.Core.ClientMessaging
{
    public interface IViewStateMessageSender
    {
        void SendEvent(IClientEvent data);
    }
}
