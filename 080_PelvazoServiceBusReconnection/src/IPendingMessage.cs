/*
 * A queued bus call, replayed against a given bus by Complete.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Reconnection
{
    internal interface IPendingMessage
    {
        void Complete(IServiceBus bus);
    }
}
