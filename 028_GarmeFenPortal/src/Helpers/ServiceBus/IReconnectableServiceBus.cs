/*
 * Service bus that reconnects using a factory for its replacement bus.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers.ServiceBus;

public interface IReconnectableServiceBus : IServiceBus
{
    void Reconnect(Func<IServiceBus> getNewServiceBus);
}
