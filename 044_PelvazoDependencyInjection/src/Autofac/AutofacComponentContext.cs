/*
 * Adapts an Autofac component context to the library's own IComponentContext by forwarding each
 * call unchanged to the wrapped Autofac context, so callers can resolve services without
 * referencing Autofac. Nothing is caught or translated: an exception from Autofac, such as Resolve
 * of an unregistered service, reaches the caller as Autofac threw it.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    using System;
    using global::Autofac;

    internal class AutofacComponentContext : DependencyInjection.IComponentContext
    {
        private readonly global::Autofac.IComponentContext _componentContext;

        public AutofacComponentContext(global::Autofac.IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }

        public TService Resolve<TService>() => _componentContext.Resolve<TService>();

        public object Resolve(Type serviceType) => _componentContext.Resolve(serviceType);

        public TService ResolveKeyed<TService>(object key) => _componentContext.ResolveKeyed<TService>(key);

        public object? ResolveOptional(Type serviceType) => _componentContext.ResolveOptional(serviceType);

        public bool IsRegistered(Type serviceType) => _componentContext.IsRegistered(serviceType);
    }
}
