/*
 * Exposes one ReconnectableServiceBus through the container: broadcasts, commands, requests,
 * multicast requests and reconnection are forwarded to it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using System.Threading.Tasks;

using Pelvazo.Attributes;
using GarmeFen.Portal.Helpers.WebFarm;
using Pelvazo.ServiceBus;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reconnection;
using Pelvazo.Threading;
using Pelvazo.Utilities;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    /// <summary>
    /// Registered as IServiceBus as well, so code asking only for the plain bus gets this same
    /// reconnectable instance.
    /// </summary>
    [SingleInstance(As = new[] {typeof(IReconnectableServiceBus), typeof(IServiceBus)})]
    public class ReconnectableServiceBusWrapper : IReconnectableServiceBus
    {
        private readonly ReconnectableServiceBus _serviceBus;

        // The injected scheduler is handed to the inner bus.
        public ReconnectableServiceBusWrapper(IScheduler scheduler)
        {
            _serviceBus = new ReconnectableServiceBus(scheduler);
        }

        public void Dispose()
        {
            _serviceBus.Dispose();
        }

        public void Broadcast(IBusEvent busEvent)
        {
            _serviceBus.Broadcast(busEvent);
        }

        public void SendCommand(IBusCommand command)
        {
            _serviceBus.SendCommand(command);
        }

        public Task<TResponse> Request<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request)
            where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class
        {
            return _serviceBus.Request(request);
        }

        // The timeout goes to the inner bus unchanged; how responses are gathered within it
        // depends on that bus.
        public Task<IEnumerable<TResponse>> MulticastRequest<TRequest, TResponse>(IBusRequest<TRequest, TResponse> request, TimeSpan timeout)
            where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class
        {
            return _serviceBus.MulticastRequest(request, timeout);
        }

        // The factory is handed to the inner bus, which decides when to call it.
        public void Reconnect(Func<IServiceBus> getNewServiceBus)
        {
            _serviceBus.Reconnect(getNewServiceBus);
        }
    }
}
