/*
 * Bus message that carries the broadcasting machine's name, which the health check service matches
 * heartbeats by.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers.WebFarm
{
    internal class HeartbeatEvent : IHeartbeatEvent, IBusEvent
    {
        public HeartbeatEvent(string machineName)
        {
            MachineName = machineName;
        }

        public string MachineName { get; }
    }
}
