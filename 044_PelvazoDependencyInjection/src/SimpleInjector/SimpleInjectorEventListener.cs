/*
 * Stands in on the bus for a registered event listener: each event is handled by a listener
 * resolved in a new lifetime scope that is disposed once Handle returns.
 */
using SimpleInjector;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorEventListener<TEvent>
        : SimpleInjectorMessageHandler<IBusEventListener<TEvent>>, IBusEventListener<TEvent>
        where TEvent : IBusEvent
    {
        public SimpleInjectorEventListener(ILifetimeScope scope, InstanceProducer handlerRegistration)
            : base(scope, handlerRegistration)
        {
        }

        public void Handle(TEvent busEvent)
        {
            Delegate(h => h.Handle(busEvent));
        }
    }
}
