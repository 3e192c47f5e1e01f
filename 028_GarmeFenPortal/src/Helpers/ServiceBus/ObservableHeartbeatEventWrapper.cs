/*
 * Bridges service-bus heartbeat events to in-process Rx subscribers: each event the bus hands to
 * Handle is pushed through one ObservableEvent to whoever has subscribed.
 */
using System;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Pelvazo.Attributes;
using Autofac.AttributeExtensions;
using GarmeFen.Portal.Helpers.WebFarm;

namespace GarmeFen.Portal.Helpers.ServiceBus
{
    [SingleInstance(As = new Type[] { typeof(IBusEventListener<IHeartbeatEvent>), typeof(IObservable<IHeartbeatEvent>) })]
    public class ObservableHeartbeatEventWrapper : IBusEventListener<IHeartbeatEvent>, IObservable<IHeartbeatEvent>, IDisposable
    {
        // Single event source shared by the listener and observable roles; disposing the wrapper
        // disposes it.
        private readonly ObservableEvent<IHeartbeatEvent> _event = new ObservableEvent<IHeartbeatEvent>();

        public IDisposable Subscribe(IObserver<IHeartbeatEvent> observer)
        {
            return _event.Subscribe(observer);
        }

        public void Handle(IHeartbeatEvent busEvent)
        {
            _event.Handle(busEvent);
        }

        public void Dispose()
        {
            _event.Dispose();
        }
    }
}
