/*
 * Stands in on the bus for a registered command handler. CanHandle and Handle each go through the
 * base class, so each call resolves the handler in its own new lifetime scope rather than reusing
 * one.
 */
using SimpleInjector;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorCommandHandler<TCommand>
        : SimpleInjectorMessageHandler<IBusCommandHandler<TCommand>>, IBusCommandHandler<TCommand>
        where TCommand : IBusCommand
    {
        public SimpleInjectorCommandHandler(ILifetimeScope scope, InstanceProducer handlerRegistration)
            : base(scope, handlerRegistration)
        {
        }

        public bool CanHandle(TCommand command)
        {
            return Delegate(h => h.CanHandle(command));
        }

        public void Handle(TCommand command)
        {
            Delegate(h => h.Handle(command));
        }
    }
}
