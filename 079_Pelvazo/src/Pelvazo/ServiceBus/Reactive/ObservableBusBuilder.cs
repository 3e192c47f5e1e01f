/*
 * Collects handler subscriptions and the two schedulers through chained calls, then CreateBus
 * builds an ObservableBus from them. Each Subscribe stores a deferred call instead of subscribing,
 * because the bus exists only once CreateBus runs; the bus constructor invokes every stored call
 * on itself. Both schedulers must be set before CreateBus, which otherwise throws
 * InvalidOperationException.
 */
using System.Reactive.Concurrency;
using System;
using System.Collections.Generic;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
namespace Pelvazo.ServiceBus.Reactive
{
    public class ObservableBusBuilder : IServiceBusBuilder
    {
        /// <summary>
        /// Handed to the bus as is and enumerated in its constructor. Subscribe calls made after
        /// CreateBus therefore affect only buses created later, and a second CreateBus subscribes
        /// the same handler instances again.
        /// </summary>
        private readonly IList<Func<ObservableBus, IDisposable>> _subscriptions = new List<Func<ObservableBus, IDisposable>>();
        private IScheduler _handlingScheduler;
        private IScheduler _sendingScheduler;
        /// <summary>
        /// Replaces any earlier value, so the last call before CreateBus wins.
        /// </summary>
        public ObservableBusBuilder HandleOn(IScheduler scheduler)
        {
            _handlingScheduler = scheduler;
            return this;
        }
        public ObservableBusBuilder SendOn(IScheduler scheduler)
        {
            _sendingScheduler = scheduler;
            return this;
        }
        /// <summary>
        /// Explicit interface members forward to the public overloads. Those return
        /// ObservableBusBuilder, so chained calls keep access to HandleOn and SendOn.
        /// </summary>
        IServiceBusBuilder IServiceBusBuilder.Subscribe<T>(IBusEventListener<T> eventListener)
            => Subscribe(eventListener);
        public ObservableBusBuilder Subscribe<T>(IBusEventListener<T> eventListener) where T : class, IBusEvent
        {
            _subscriptions.Add(bus => bus.Subscribe(eventListener));
            return this;
        }
        IServiceBusBuilder IServiceBusBuilder.Subscribe<T>(IBusCommandHandler<T> commandHandler)
            => Subscribe(commandHandler);
        public ObservableBusBuilder Subscribe<T>(IBusCommandHandler<T> commandHandler) where T : class, IBusCommand
        {
            _subscriptions.Add(bus => bus.Subscribe(commandHandler));
            return this;
        }
        IServiceBusBuilder IServiceBusBuilder.Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler)
            => Subscribe(requestHandler);
        public ObservableBusBuilder Subscribe<TRequest, TResponse>(IBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            _subscriptions.Add(bus => bus.Subscribe(requestHandler));
            return this;
        }
        IServiceBusBuilder IServiceBusBuilder.Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler)
            => Subscribe(requestHandler);
        public ObservableBusBuilder Subscribe<TRequest, TResponse>(IAsyncBusRequestHandler<TRequest, TResponse> requestHandler)
            where TRequest : class, IBusRequest<TRequest, TResponse>
            where TResponse : class
        {
            _subscriptions.Add(bus => bus.Subscribe(requestHandler));
            return this;
        }
        IServiceBus IServiceBusBuilder.CreateBus() => CreateBus();
        public ObservableBus CreateBus()
        {
            if (_handlingScheduler == null)
                throw new InvalidOperationException("Must specify a HandleOn scheduler.");
            if (_sendingScheduler == null)
                throw new InvalidOperationException("Must specify a SendOn scheduler.");
            // The scheduler checks run first, so no handler is subscribed for a bus that would not
            // be built.
            return new ObservableBus(_subscriptions, _handlingScheduler, _sendingScheduler);
        }
    }
}
