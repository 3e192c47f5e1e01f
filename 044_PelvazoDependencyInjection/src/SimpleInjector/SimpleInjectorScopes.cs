/*
 * Scope adapters that SimpleInjectorComponentContext resolves through. RootScope resolves from the
 * container, and disposing it disposes the whole container; ScopeScope resolves from one Simple
 * Injector scope and disposes only that scope; ChildContainerScope also disposes the scope's
 * container, which is how child containers built with a configure callback are released.
 */
using System;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class RootScope : ISimpleInjectorScope
    {
        public RootScope(Container container)
        {
            Container = container;
        }

        public Container Container { get; }

        public TService GetInstance<TService>() where TService : class
        {
            return Container.GetInstance<TService>();
        }

        public object GetInstance(Type serviceType)
        {
            return Container.GetInstance(serviceType);
        }

        /// <summary>
        /// Objects registered here are disposed with the container's own scope when the container
        /// is disposed.
        /// </summary>
        public void RegisterForDisposal(IDisposable disposable) => Container.ContainerScope.RegisterForDisposal(disposable);

        public void Dispose()
        {
            Container.Dispose();
        }
    }

    internal class ScopeScope : ISimpleInjectorScope
    {
        protected readonly Scope Scope;

        public ScopeScope(Scope scope)
        {
            Scope = scope;
        }

        public TService GetInstance<TService>() where TService : class
        {
            return Scope.GetInstance<TService>();
        }

        public object GetInstance(Type serviceType)
        {
            return Scope.GetInstance(serviceType);
        }

        public Container Container => Scope.Container;

        /// <summary>
        /// Registered objects are disposed when this scope is disposed.
        /// </summary>
        public void RegisterForDisposal(IDisposable disposable) => Scope.RegisterForDisposal(disposable);

        public virtual void Dispose()
        {
            Scope.Dispose();
        }
    }

    internal class ChildContainerScope : ScopeScope
    {
        public ChildContainerScope(Scope scope)
            : base(scope)
        {
        }

        public override void Dispose()
        {
            // The scope is disposed first, then its container.
            base.Dispose();
            Scope.Container?.Dispose();
        }
    }
}
