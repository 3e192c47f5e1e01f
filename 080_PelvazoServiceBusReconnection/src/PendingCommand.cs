/*
 * Holds a command sent while disconnected and, once a bus is available, sends it through that bus
 * unchanged.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Reconnection
{
    internal class PendingCommand : IPendingMessage
    {
        private IBusCommand _command;

        public PendingCommand(IBusCommand command)
        {
            _command = command;
        }

        public void Complete(IServiceBus bus)
        {
            bus.SendCommand(_command);
        }
    }
}
