/*
 * Creates a loopback service bus, or a Wamp bus for a URI and a router authentication token.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace GarmeFen.Portal.Helpers.ServiceBus;

public interface IPortalServiceBusFactory
{
    IServiceBus CreateLoopbackBus();
    IServiceBus CreateWampBus(string uri, Guid routerAuthenticationToken);
}
