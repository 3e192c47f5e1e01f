/*
 * Registers the service-bus pieces: a WebSocket transport provider instance, one shared router and
 * one shared heartbeat event object.
 */
using System;
using GarmeFen.Portal.Helpers.WebFarm;
using Pelvazo.DependencyInjection;
using Pelvazo.ServiceBus.Api;
using Pelvazo.ServiceBus.Reactive;
using Pelvazo.Wamp;
using Pelvazo.Wamp.Owin;

namespace GarmeFen.Portal.Modules
{

    public class ServiceBusModule : Module
    {

        protected override void Load (ContainerBuilder builder)
        {
            builder.RegisterInstance(new OwinWebSocketTransportProvider()).As<IOwinWebSocketTransportProvider>();
            // One router instance serves both interfaces.
            builder.RegisterType<PelvazoWampRouter>().As<IWampRouter>().As<IInMemoryChannelFactory>().SingleInstance();
            // Both interfaces resolve to the same single ObservableEvent object.
            builder.RegisterType<ObservableEvent<IHeartbeatEvent>>()
                .As<IBusEventListener<IHeartbeatEvent>>()
                .As<IObservable<IHeartbeatEvent>>()
                .SingleInstance();
            
        }

    }

}
