/*
 * Serves both as the root container and as every nested scope. SetScope attaches the
 * ISimpleInjectorScope it resolves through; BeginLifetimeScope opens a Simple Injector scope,
 * resolves a new SimpleInjectorLifetimeScope inside it and attaches that scope to it. The
 * configure overload instead builds a child container that falls back to this container for types
 * it lacks, and Dispose disposes whatever scope is attached.
 */
using System;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorLifetimeScope : SimpleInjectorComponentContext, ILifetimeScope
    {
        public SimpleInjectorLifetimeScope SetScope(ISimpleInjectorScope scope)
        {
            Scope = scope;
            return this;
        }

        public bool TryResolve<TService>(out TService instance)
        {
            // Checking registration first turns an unregistered type into false rather than an
            // exception.
            if (IsRegistered(typeof(TService)))
            {
                instance = this.Resolve<TService>();
                return true;
            }

            instance = default;
            return false;
        }

        public bool TryResolve(Type serviceType, out object instance)
        {
            if (IsRegistered(serviceType))
            {
                instance = Resolve(serviceType);
                return true;
            }

            instance = null;
            return false;
        }

        public TService ResolveOptional<TService>() where TService : class
        {
            return this.TryResolve<TService>(out var instance) ? instance : default;
        }

        public TService ResolveOptionalKeyed<TService>(object key) where TService : class
        {
            return TryResolveKeyed<TService>(key, out var instance) ? instance : default;
        }

        public ILifetimeScope BeginLifetimeScope()
        {
            // The new scope starts from the container itself, not from this scope, so it is a new
            // Simple Injector scope over the same container.
            var scope = new ScopeScope(AsyncScopedLifestyle.BeginScope(Scope.Container));

            return scope.GetInstance<SimpleInjectorLifetimeScope>().SetScope(scope);
        }

        public ILifetimeScope BeginLifetimeScope(Action<ContainerBuilder> configure)
        {
            var parentScope = AsyncScopedLifestyle.BeginScope(Scope.Container);
            var childContainer = SimpleInjectorContainerBuilder.DefaultContainer();
            // A type missing from the child container is resolved from a scope of this container
            // when this container has it, so child registrations shadow inherited ones.
            childContainer.ResolveUnregisteredType += (_, e) =>
            {
                if (IsRegistered(e.UnregisteredServiceType))
                {
                    e.Register(() => parentScope.GetInstance(e.UnregisteredServiceType));
                }
            };
            var containerBuilder = new SimpleInjectorContainerBuilder(childContainer);
            // Build is not called, so the child container lacks the built-in registrations and
            // gets SimpleInjectorLifetimeScope through the parent fallback; SetScope then points
            // that object at the child scope.
            containerBuilder.Configure(configure);
            var container = AsyncScopedLifestyle.BeginScope(childContainer);
            // Disposing the child scope also disposes the parent-side scope that supplied
            // inherited services.
            container.RegisterForDisposal(parentScope);

            // Disposing this also disposes the child container itself, after its scope.
            var scope = new ChildContainerScope(container);

            var lifetimeScope = scope.GetInstance<SimpleInjectorLifetimeScope>();
            lifetimeScope.SetScope(scope);
            return lifetimeScope;
        }

        public ILifetimeScope BeginAutoDisposingLifetimeScope(Action<ContainerBuilder> configure)
        {
            // A null configure is replaced by one that registers nothing.
            var disposable = BeginLifetimeScope(configure ?? (_ => { }));

            // The new scope is disposed together with this one, unless it is disposed earlier.
            Scope.RegisterForDisposal(disposable);

            return disposable;
        }

        /// <summary>
        /// Handlers are found among the container's registrations and later resolved through this
        /// scope.
        /// </summary>
        public void SubscribeToServiceBus<TServiceBusBuilder>(TServiceBusBuilder builder)
            where TServiceBusBuilder : global::Pelvazo.ServiceBus.Api.IServiceBusBuilder =>
            builder.SubscribeAll(Scope.Container, this);

        public void Dispose()
        {
            // The null check covers an instance whose scope was never attached.
            Scope?.Dispose();
        }
    }
}
