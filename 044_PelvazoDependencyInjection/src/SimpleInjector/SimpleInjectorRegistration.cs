/*
 * Records how one component should be registered and applies it to a SimpleInjector Container in
 * Configure. The fluent IRegistration calls only change fields: the services to register (self,
 * _as, keyed), decorators, lifestyle, and whether the component joins a collection. Configure then
 * registers the implementation type, an instance or a factory for each chosen service, appending
 * to collections instead when AsOneOfMany was called. Since the fields are read only in Configure,
 * the fluent calls may come in any order.
 */
namespace Pelvazo.DependencyInjection.SimpleInjector
{
    using System;
    using System.Collections.Generic;
    using global::SimpleInjector;
    using Pelvazo.Collections;

    internal class SimpleInjectorRegistration : IRegistration
    {
        /// <summary>
        /// At most one of _factory and _instance is set, by the constructor used; with neither, the
        /// container builds _implementationType itself. Register checks _instance before _factory.
        /// </summary>
        private readonly Func<IComponentContext, object>? _factory;
        private readonly Type _implementationType;
        private readonly object? _instance;
        private readonly List<Type> _as = new();
        private readonly List<(Type serviceType, object? key)> _keyed = new();
        private readonly List<Type> _decorators = new();
        /// <summary>
        /// Transient until SingleInstance or InstancePerLifetimeScope changes it; the last
        /// lifestyle call wins, and the value applies to every service and decorator of this
        /// registration, though instance registrations take no lifestyle.
        /// </summary>
        private Lifestyle _lifestyle = Lifestyle.Transient;
        /// <summary>
        /// Three states: null means no choice yet and the implementation type is still registered
        /// as itself; false, set by the first As call, registers only the listed services; true,
        /// set by AsSelf, Keyed or AsSelfAndBaseTypes, adds self and is not undone by later As
        /// calls. Example: RegisterType&lt;Foo&gt;().As&lt;IFoo&gt;() registers only IFoo, while
        /// .AsSelf().As&lt;IFoo&gt;() registers Foo and IFoo.
        /// </summary>
        private bool? _asSelf;
        private bool _asOneOfMany;

        public SimpleInjectorRegistration(Type implementationType)
        {
            _implementationType = implementationType;
        }

        public SimpleInjectorRegistration(Func<IComponentContext, object> factory, Type implementationType)
        {
            _factory = factory;
            _implementationType = implementationType;
        }

        public SimpleInjectorRegistration(object instance, Type implementationType)
        {
            _instance = instance;
            _implementationType = implementationType;
        }

        internal Type ImplementationType => _implementationType;

        /// <summary>
        /// Only services added through As, AsImplementedInterfaces or AsSelfAndBaseTypes count;
        /// self registration and keyed entries never match.
        /// </summary>
        internal bool IsOneOfMany(Type serviceType) => _asOneOfMany && _as.Contains(serviceType);

        public IRegistration AsSelf()
        {
            _asSelf = true;
            return this;
        }

        public IRegistration As<TService>()
        {
            _asSelf ??= false;
            _as.Add(typeof(TService));
            return this;
        }

        public IRegistration As(Type serviceType)
        {
            _asSelf ??= false;
            _as.Add(serviceType);
            return this;
        }

        public IRegistration Keyed<TService>(object key)
        {
            _asSelf = true;
            _keyed.Add((typeof(TService), key));
            return this;
        }

        public IRegistration Keyed(object key, Type serviceType)
        {
            _asSelf = true;
            _keyed.Add((serviceType, key));
            return this;
        }

        public IRegistration AsImplementedInterfaces()
        {
            _asSelf ??= false;
            // Every interface of the implementation type, inherited ones included, becomes a
            // service, except IDisposable.
            _as.AddRange(Array.FindAll(_implementationType.GetInterfaces(), t => t != typeof(IDisposable)));
            return this;
        }

        public IRegistration AsSelfAndBaseTypes()
        {
            _asSelf = true;
            // Starts at the direct base type, because setting _asSelf already covers the type
            // itself; SkipLast(1) drops the final type of the walk.
            _as.AddRange(_implementationType.BaseType!
                .Iterate(t => t.BaseType!)
                .SkipLast(1));
            return this;
        }

        public IRegistration AsOneOfMany()
        {
            _asOneOfMany = true;
            return this;
        }

        public IRegistration SingleInstance()
        {
            _lifestyle = Lifestyle.Singleton;
            return this;
        }

        public IRegistration InstancePerDependency()
        {
            _lifestyle = Lifestyle.Transient;
            return this;
        }

        public IRegistration InstancePerLifetimeScope()
        {
            _lifestyle = Lifestyle.Scoped;
            return this;
        }

        public IRegistration ExternallyOwned()
        {
            return this;
        }

        public IRegistration Decorate(Type decoratorType)
        {
            _decorators.Add(decoratorType);
            return this;
        }

        public void Configure(Container container)
        {
            // Null and true both register the implementation type as itself; only As without
            // AsSelf, Keyed or AsSelfAndBaseTypes skips it.
            if (_asSelf != false)
            {
                Register(container, _implementationType);
            }

            foreach (var type in _as)
            {
                Register(container, type);

                // Decorators wrap only the services in _as, in the order they were added, never
                // the self or keyed registrations.
                foreach (var decoratorType in _decorators)
                {
                    container.RegisterDecorator(type, decoratorType, _lifestyle);
                }
            }

            foreach (var (serviceType, key) in _keyed)
            {
                // Keyed services get no direct registration: each becomes a
                // SimpleInjectorKeyedService entry in a collection, carrying key, service type and
                // implementation type, built from _implementationType even when this registration
                // holds an instance or factory.
                container.Collection.AppendInstance(new SimpleInjectorKeyedService(key!, serviceType,
                    _implementationType));
            }
        }

        private void Register(Container container, Type serviceType)
        {
            // Collection mode appends, so several registrations of one service can coexist; the
            // other branch uses SimpleInjector's single registration, which rejects a second
            // registration of the same type unless overriding is enabled.
            if (_asOneOfMany)
            {
                if (_instance != null)
                {
                    container.Collection.AppendInstance(serviceType, _instance);
                }
                else if (_factory != null)
                {
                    // A typed factory needs the service type as a compile-time type argument to
                    // Collection.Append, so FactoryRegistration is closed over serviceType by
                    // reflection; given its class constraint, MakeGenericType throws for a value
                    // type.
                    var registration =
                        (Activator.CreateInstance(typeof(FactoryRegistration<>).MakeGenericType(serviceType),
                            _factory, _lifestyle) as
                            IFactoryRegistration)!;
                    registration.ConfigureCollection(container);
                }
                else
                {
                    container.Collection.Append(serviceType, _implementationType, _lifestyle);
                }
            }
            else
            {
                if (_instance != null)
                {
                    container.RegisterInstance(serviceType, _instance);
                }
                else if (_factory != null)
                {
                    // The delegate creates a new SimpleInjectorComponentContext over the container
                    // on each call, and the lifestyle decides how often SimpleInjector calls it.
                    container.Register(serviceType, () => _factory(new SimpleInjectorComponentContext(container)),
                        _lifestyle);
                }
                else
                {
                    container.Register(serviceType, _implementationType, _lifestyle);
                }
            }
        }

        private interface IFactoryRegistration
        {
            void ConfigureCollection(Container container);
        }

        /// <summary>
        /// Typed bridge for factory collection registrations; the cast to TService throws at
        /// resolution if the factory returns an object of another type.
        /// </summary>
        private class FactoryRegistration<TService> : IFactoryRegistration where TService : class
        {
            private readonly Func<IComponentContext, object> _factory;
            private readonly Lifestyle _lifestyle;

            public FactoryRegistration(Func<IComponentContext, object> factory, Lifestyle lifestyle)
            {
                _factory = factory;
                _lifestyle = lifestyle;
            }

            public void ConfigureCollection(Container container)
            {
                container.Collection.Append<TService>(() => (TService)_factory(new SimpleInjectorComponentContext(container)),
                    _lifestyle);
            }
        }
    }
}
