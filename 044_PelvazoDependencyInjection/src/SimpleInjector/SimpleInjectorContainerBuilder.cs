using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleInjector;
using SimpleInjector.Lifestyles;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    public class SimpleInjectorContainerBuilder : ContainerBuilder
    {
        private readonly Container _container;

        public SimpleInjectorContainerBuilder() : this(DefaultContainer())
        {
        }

        public static Container DefaultContainer() =>
            new Container {Options = {ResolveUnregisteredConcreteTypes = false, DefaultScopedLifestyle = new AsyncScopedLifestyle()}};

        private readonly List<SimpleInjectorRegistration> _registrations = new();

        private readonly List<Action<IComponentContext>> _buildCallbacks = new();

        public SimpleInjectorContainerBuilder(Container container)
        {
            _container = container;
        }

        public IRegistration RegisterInstance<TService>(TService instance, bool explicitlyExternallyOwned = false)
            where TService : class
        {
            // The ownership flag is not used by this registration.
            return Register(new SimpleInjectorRegistration(instance, typeof(TService)));
        }

        public IRegistration Register<TImplementation>(Func<IComponentContext, TImplementation> factory)
        {
            return Register(new SimpleInjectorRegistration(c => factory(c), typeof(TImplementation)));
        }

        public IRegistration RegisterType<TImplementation>()
        {
            return Register(new SimpleInjectorRegistration(typeof(TImplementation)));
        }

        public IRegistration RegisterDecorated<TService>(params Type[] insideOutTypes)
        {
            return RegisterDecorated<TService>(insideOutTypes.AsEnumerable());
        }

        public IRegistration RegisterDecorated<TService>(IEnumerable<Type> insideOutTypes)
        {
            // The first type is the innermost implementation; each later type wraps the previous
            // one. Throws on an empty list.
            var registration = Register(new SimpleInjectorRegistration(insideOutTypes.First()));
            foreach (var t in insideOutTypes.Skip(1))
            {
                registration.Decorate(t);
            }

            return registration;
        }

        public IRegistration RegisterGenericDecorated(Type openGenericInterface, params Type[] insideOutOpenGenericTypes)
        {
            var registration = Register(new SimpleInjectorRegistration(insideOutOpenGenericTypes.First()));
            foreach (var t in insideOutOpenGenericTypes.Skip(1))
            {
                registration.Decorate(t);
            }

            return registration;
        }

        public IRegistration RegisterGeneric(Type openGenericType)
        {
            return Register(new SimpleInjectorRegistration(openGenericType));
        }

        public void RegisterModule<TModule>() where TModule : Module, new()
        {
            new TModule().Configure(this);
        }

        public void RegisterModule(Module module)
        {
            module.Configure(this);
        }

        public void Register(Type openGenericType, IEnumerable<Assembly> assemblies)
        {
            // Every closed implementation found in the assemblies is registered as a singleton.
            _container.Register(openGenericType, assemblies, Lifestyle.Singleton);
        }

        public void RegisterBuildCallback(Action<IComponentContext> callback)
        {
            _buildCallbacks.Add(callback);
        }

        private SimpleInjectorRegistration Register(SimpleInjectorRegistration registration)
        {
            _registrations.Add(registration);
            return registration;
        }

        public IContainer Build()
        {
            // An empty IStartable collection is registered so StartStartables resolves even when
            // no startable exists.
            _container.Collection.Register<IStartable>();

            RegisterGeneric(typeof(SimpleInjectorIndex<,>)).As(typeof(IIndex<,>));
            RegisterType<SimpleInjectorContainer>().AsSelf().As<IContainer>().SingleInstance();
            RegisterType<SimpleInjectorLifetimeScope>().AsSelf().As<ILifetimeScope>().As<IComponentContext>().InstancePerLifetimeScope();

            // Internal registrations are queued with user ones and applied together, before the
            // first resolve.
            ApplyRegistrations();

            var container = _container.GetInstance<SimpleInjectorContainer>();
            // The resolved container wrapper gets a root scope over the underlying container
            // before callbacks can use it.
            container.SetScope(new RootScope(_container));
            
            foreach (var callback in _buildCallbacks)
            {
                callback(container);
            }

            return container;
        }

        public void Configure(Action<ContainerBuilder> configure)
        {
            configure(this);
            // Used for child containers, which never go through Build.
            ApplyRegistrations();
        }

        private void ApplyRegistrations()
        {
            foreach (var registration in _registrations)
            {
                registration.Configure(_container);
            }
        }
    }
}
