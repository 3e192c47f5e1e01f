/*
 * Adapts an Autofac registration to the command handler interface; CanHandle and Handle each
 * resolve a new handler instance in its own child scope and forward the command to it.
 */
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Autofac
{
    internal class AutofacCommandHandler<TCommand> : AutofacMessageHandler<IBusCommandHandler<TCommand>>, IBusCommandHandler<TCommand> where TCommand : IBusCommand
    {
        public AutofacCommandHandler(global::Autofac.ILifetimeScope scope, global::Autofac.Core.IComponentRegistration registration) : base(scope,registration)
        {}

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
