/*
 * Adapts an Autofac lifetime scope to the library's ILifetimeScope, inheriting plain resolution
 * from AutofacComponentContext over the same scope. Child scopes are not wrapped here: the new
 * Autofac scope is asked for ILifetimeScope, which Build registers once per lifetime scope, so
 * each child supplies its own wrapper. Disposing the wrapper disposes the wrapped Autofac scope.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    using System;
    using global::Autofac;
    using Pelvazo.Autofac;
    using Pelvazo.ServiceBus.Api;
    using Pelvazo.ServiceBus.Autofac;

    internal class AutofacLifetimeScope :
        AutofacComponentContext,
        DependencyInjection.ILifetimeScope
    {
        private readonly global::Autofac.ILifetimeScope _scope;

        public AutofacLifetimeScope(global::Autofac.ILifetimeScope scope) : base(scope)
        {
            _scope = scope;
        }

        /// <summary>
        /// TryResolve returns false and leaves the default value when nothing is registered,
        /// instead of throwing as Resolve does.
        /// </summary>
        public bool TryResolve<TService>(out TService instance) => _scope.TryResolve(out instance);

        public bool TryResolve(Type serviceType, out object instance) => _scope.TryResolve(serviceType, out instance);

        /// <summary>
        /// The null-forgiving operator only silences the compiler; Autofac returns null for an
        /// unregistered service, so callers still need to check.
        /// </summary>
        public TService ResolveOptional<TService>() where TService : class => _scope.ResolveOptional<TService>()!;

        public TService ResolveOptionalKeyed<TService>(object key) where TService : class => _scope.ResolveOptionalKeyed<TService>(key)!;

        public DependencyInjection.ILifetimeScope BeginLifetimeScope() => _scope.BeginLifetimeScope().Resolve<DependencyInjection.ILifetimeScope>();

        public DependencyInjection.ILifetimeScope BeginLifetimeScope(Action<DependencyInjection.ContainerBuilder> configure)
        {
            // configure receives a builder over the child scope's own registrations, which apply
            // to that scope and the scopes begun from it.
            return _scope.BeginLifetimeScope(b => configure(new AutofacContainerBuilder(b)))
                .Resolve<DependencyInjection.ILifetimeScope>();
        }

        public DependencyInjection.ILifetimeScope BeginAutoDisposingLifetimeScope(Action<DependencyInjection.ContainerBuilder> configure)
        {
            return _scope.BeginAutoDisposingLifetimeScope(b => configure(new AutofacContainerBuilder(b)))
                .Resolve<DependencyInjection.ILifetimeScope>();
        }

        public void SubscribeToServiceBus<TServiceBusBuilder>(TServiceBusBuilder builder) where TServiceBusBuilder : IServiceBusBuilder
        {
            // The Autofac scope itself, not this wrapper, is handed to the service bus builder.
            builder.SubscribeAll(_scope);
        }

        public void Dispose()
        {
            _scope?.Dispose();
        }
    }
}
