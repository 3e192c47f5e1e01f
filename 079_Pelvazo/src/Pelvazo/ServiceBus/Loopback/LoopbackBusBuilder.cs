using System.Reactive.Concurrency;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;

namespace Pelvazo.ServiceBus.Loopback
{
    /// <summary>
    /// Builds the in-process bus of a single node (no router): an observable bus whose outgoing messages come back
    /// in as its incoming ones, so the node's own handlers receive what it sends.
    /// </summary>
    public class LoopbackBusBuilder : IServiceBusBuilder
    {
        private readonly ObservableBusBuilder _observableBusBuilder = new ObservableBusBuilder();

        public LoopbackBusBuilder HandleOn(IScheduler scheduler) { _observableBusBuilder.HandleOn(scheduler); return this; }
        public LoopbackBusBuilder SendOn(IScheduler scheduler) { _observableBusBuilder.SendOn(scheduler); return this; }

        public IServiceBus CreateBus()
        {
            var bus = _observableBusBuilder.CreateBus();
            bus.Subscribe(bus);
            return bus;
        }

        IServiceBusBuilder IServiceBusBuilder.Subscribe<T>(IBusEventListener<T> eventListener) { _observableBusBuilder.Subscribe(eventListener); return this; }
        IServiceBusBuilder IServiceBusBuilder.Subscribe<T>(IBusCommandHandler<T> commandHandler) { _observableBusBuilder.Subscribe(commandHandler); return this; }
        IServiceBusBuilder IServiceBusBuilder.Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler) { _observableBusBuilder.Subscribe(requestHandler); return this; }
        IServiceBusBuilder IServiceBusBuilder.Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler) { _observableBusBuilder.Subscribe(requestHandler); return this; }
    }
}
