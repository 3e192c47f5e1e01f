/*
 * Bus event carrying a machine name.
 */
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers.WebFarm;

public interface IHeartbeatEvent : IBusEvent
{
    string MachineName { get; }
}
