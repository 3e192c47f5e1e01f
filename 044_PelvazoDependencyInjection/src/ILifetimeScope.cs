/*
 * A disposable resolution scope that adds try and optional resolution, begins child scopes,
 * optionally with extra registrations or automatic disposal, and subscribes its services to a
 * service bus builder.
 */
namespace Pelvazo.DependencyInjection
{
    using System;
    using Pelvazo.ServiceBus.Api;

    public interface ILifetimeScope : IComponentContext, IDisposable
    {
        bool TryResolve<TService>(out TService instance);
        bool TryResolve(Type serviceType, out object instance);
        TService ResolveOptional<TService>() where TService : class;
        TService ResolveOptionalKeyed<TService>(object key) where TService : class;
        ILifetimeScope BeginLifetimeScope();
        ILifetimeScope BeginLifetimeScope(Action<ContainerBuilder> configure);
        ILifetimeScope BeginAutoDisposingLifetimeScope(Action<ContainerBuilder> configure);
        void SubscribeToServiceBus<TServiceBusBuilder>(TServiceBusBuilder builder) where TServiceBusBuilder : IServiceBusBuilder;
    }
}
