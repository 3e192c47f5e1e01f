/*
 * Collects registrations for Autofac behind the library's ContainerBuilder interface. Each
 * Register method forwards to the wrapped Autofac builder and wraps the Autofac registration
 * builder it gets back in an AutofacRegistration, so callers keep configuring it fluently.
 * Factories and build callbacks receive an AutofacComponentContext instead of Autofac's own
 * context. Modules are adapted with AutofacModule, which hands them a new AutofacContainerBuilder
 * over Autofac's builder. Build comes last: it adds the adapter registrations for IIndex,
 * IContainer and ILifetimeScope, builds the Autofac container and returns the IContainer resolved
 * from it.
 */
namespace Pelvazo.DependencyInjection.Autofac
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using global::Autofac;
    using global::Autofac.AttributeExtensions;
    using global::Autofac.Builder;
    using global::Autofac.Core;
    using Serilog;
    using Pelvazo.Autofac;
    using Pelvazo.Reflection.Assemblies;

    public partial class AutofacContainerBuilder : DependencyInjection.ContainerBuilder
    {
        private readonly global::Autofac.ContainerBuilder _containerBuilder;

        public AutofacContainerBuilder() : this(new global::Autofac.ContainerBuilder())
        {
        }

        /// <summary>
        /// AutofacModule and AutofacLifetimeScope use this to wrap a builder Autofac already owns,
        /// so registrations go into that builder rather than a new one.
        /// </summary>
        public AutofacContainerBuilder(global::Autofac.ContainerBuilder containerBuilder)
        {
            _containerBuilder = containerBuilder;
        }

        public IRegistration RegisterInstance<TService>(TService instance, bool explicitlyExternallyOwned = false)
            where TService : class
        {
            // The check only logs: the instance is registered as externally owned in every case,
            // so Autofac does not dispose it, and a disposable instance passed without the flag is
            // left for its owner to dispose.
            if (!explicitlyExternallyOwned && instance is IDisposable)
            {
                Log.Error(
                    "Registered a disposable instance of {Service} of type {Implementation}, without marking as externally owned.",
                    typeof(TService).FullName, instance.GetType().FullName);
            }

            return Registration(_containerBuilder.RegisterInstance(instance).ExternallyOwned());
        }

        public IRegistration Register<TImplementation>(Func<DependencyInjection.IComponentContext, TImplementation> factory)
        {
            // The lambda runs each time Autofac activates the component, wrapping Autofac's
            // context in a new AutofacComponentContext so the factory resolves its dependencies
            // through the library's interface.
            return Registration(_containerBuilder.Register(c =>
                factory(new AutofacComponentContext(c))));
        }

        public IRegistration RegisterType<TImplementation>()
        {
            return Registration(_containerBuilder.RegisterType<TImplementation>());
        }

        public IRegistration RegisterDecorated<TService>(params Type[] insideOutTypes)
        {
            return Registration(_containerBuilder.RegisterDecorated<TService>(insideOutTypes));
        }

        public IRegistration RegisterDecorated<TService>(IEnumerable<Type> insideOutTypes)
        {
            return Registration(_containerBuilder.RegisterDecorated<TService>(insideOutTypes));
        }

        public IRegistration RegisterDecorated<TService>(params IRegistration[] insideOutRegistrations)
        {
            // Each registration must be an AutofacRegistration over concrete reflection activator
            // data with single registration style, as RegisterType produces; Cast throws
            // InvalidCastException for any other kind, such as a factory or instance registration.
            // The covariant type parameters of IAutofacRegistration let a reference-type limit
            // match object.
            return Registration(_containerBuilder.RegisterDecorated<TService>(insideOutRegistrations
                .Cast<IAutofacRegistration<object, ConcreteReflectionActivatorData, SingleRegistrationStyle>>()
                .Select(r => r.RegistrationBuilder)
                .ToArray()));
        }

        public IRegistration RegisterGenericDecorated(Type openGenericInterface, params Type[] insideOutOpenGenericTypes)
        {
            return Registration(
                _containerBuilder.RegisterGenericDecorated(openGenericInterface, insideOutOpenGenericTypes));
        }

        public IRegistration RegisterGeneric(Type openGenericType)
        {
            return Registration(_containerBuilder.RegisterGeneric(openGenericType));
        }

        public void RegisterModule<TModule>() where TModule : DependencyInjection.Module, new()
        {
            // The module is created and wrapped here; its Configure runs later, when Autofac loads
            // the AutofacModule.
            _containerBuilder.RegisterModule(new AutofacModule(new TModule()));
        }

        public void RegisterModule(DependencyInjection.Module module)
        {
            _containerBuilder.RegisterModule(new AutofacModule(module));
        }

        public void Register(Type openGenericType, IEnumerable<Assembly> assemblies)
        {
            // Every closed implementation found in the assemblies is registered as a singleton.
            // Mono lists Assembly.DefinedTypes lazily, so Autofac's own catch of a type that fails to load (as on .NET)
            // misses it there: the loadable types are listed here the same way.
            _containerBuilder.RegisterTypes(assemblies.SelectMany(Pelvazo.Reflection.AssemblyExtensions.GetTypesSafe).ToArray())
                .AsClosedTypesOf(openGenericType)
                .SingleInstance();
        }

        public void DefaultRegistrations(IPelvazoAssemblyProvider pelvazoAssemblyProvider)
        {
            // Autofac consults a registration source on demand for services that have no direct
            // registration; what this one supplies is up to PelvazoRegistrationSource.
            _containerBuilder.RegisterSource(new PelvazoRegistrationSource(pelvazoAssemblyProvider));
        }

        public void RegisterMaybe()
        {
            _containerBuilder.RegisterSource(new MaybeRegistrationSource());
        }

        public void RegisterAttributedClasses(params Assembly[] assemblies)
        {
            _containerBuilder.RegisterAttributedClasses(assemblies);
        }

        public void RegisterBuildCallback(Action<DependencyInjection.IComponentContext> callback)
        {
            // Autofac runs the callback after the container is built, with its context wrapped so
            // the callback sees only the library interface.
            _containerBuilder.RegisterBuildCallback(c => callback(new AutofacComponentContext(c)));
        }

        public DependencyInjection.IContainer Build()
        {
            // AutofacIndex takes Autofac's own IIndex in its constructor, so resolving the
            // library's IIndex<K,V> yields a wrapper over Autofac's keyed lookup for the same key
            // and value types.
            RegisterGeneric(typeof(AutofacIndex<,>)).As(typeof(IIndex<,>));
            // AutofacContainer asks for Autofac's ILifetimeScope; resolved once from the root, it
            // wraps the root scope.
            this.RegisterType<AutofacContainer>().As<DependencyInjection.IContainer>().SingleInstance();
            // One wrapper per Autofac scope: BeginLifetimeScope resolves ILifetimeScope from the
            // new Autofac scope and gets the AutofacLifetimeScope over that scope, and
            // IComponentContext in the same scope gives the same instance.
            this.RegisterType<AutofacLifetimeScope>()
                .As<DependencyInjection.ILifetimeScope>()
                .As<DependencyInjection.IComponentContext>()
                .InstancePerLifetimeScope();
            
            // The IContainer wrapper is returned rather than the Autofac container, so callers
            // stay on the library's interfaces.
            return _containerBuilder.Build().Resolve<DependencyInjection.IContainer>();
        }

        /// <summary>
        /// Lets each method wrap whatever builder Autofac returns without spelling out its three
        /// type arguments, which are inferred from the argument.
        /// </summary>
        private static AutofacRegistration<TLimit, TActivatorData, TRegistrationStyle> Registration<TLimit,
            TActivatorData, TRegistrationStyle>(IRegistrationBuilder<TLimit, TActivatorData, TRegistrationStyle>
            registrationBuilder)
        {
            return new(registrationBuilder);
        }
    }
}
