/*
 * Adapts an Autofac registration to the event listener interface; each Handle call resolves the
 * listener in a new child scope and passes it the event.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Autofac
{
    internal class AutofacEventListener<TEvent> : AutofacMessageHandler<IBusEventListener<TEvent>>, IBusEventListener<TEvent> where TEvent : IBusEvent
    {
        public AutofacEventListener(global::Autofac.ILifetimeScope scope, global::Autofac.Core.IComponentRegistration registration) : base(scope,registration)
        {}

        public void Handle(TEvent busEvent)
        {
            Delegate(h => h.Handle(busEvent));
        }
    }
}
