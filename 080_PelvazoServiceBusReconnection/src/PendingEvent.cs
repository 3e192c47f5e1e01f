/*
 * Holds an event broadcast while disconnected and, when completed, broadcasts it on whichever bus
 * it is given.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Reconnection
{
    internal class PendingEvent : IPendingMessage
    {
        private IBusEvent _busEvent;

        public PendingEvent(IBusEvent busEvent)
        {
            _busEvent = busEvent;
        }

        public void Complete(IServiceBus bus)
        {
            bus.Broadcast(_busEvent);
        }
    }
}
