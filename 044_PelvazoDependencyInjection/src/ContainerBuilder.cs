/*
 * Library-level registration API that hides the container behind it. Type, factory, instance,
 * decorated and generic registrations return an IRegistration for further fluent configuration,
 * while module, assembly, source and callback methods configure the builder directly. Build ends
 * the sequence and returns the container.
 */
namespace Pelvazo.DependencyInjection
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Pelvazo.Reflection.Assemblies;

    public interface ContainerBuilder
    {
        /// <summary>
        /// In the Autofac implementation the flag only suppresses the logged error for a disposable
        /// instance; the instance is externally owned either way.
        /// </summary>
        IRegistration RegisterInstance<TService>(TService instance, bool explicitlyExternallyOwned = false) where TService : class;
        IRegistration Register<TImplementation>(Func<IComponentContext, TImplementation> factory);
        IRegistration RegisterType<TImplementation>();
        IRegistration RegisterDecorated<TService>(params Type[] insideOutTypes);
        IRegistration RegisterDecorated<TService>(IEnumerable<Type> insideOutTypes);
        IRegistration RegisterDecorated<TService>(params IRegistration[] insideOutRegistrations);
        IRegistration RegisterGenericDecorated(Type openGenericInterface, params Type[] insideOutOpenGenericTypes);
        IRegistration RegisterGeneric(Type openGenericType);
        void RegisterModule<TModule>() where TModule : Module, new();
        void RegisterModule(Module module);
        void Register(Type openGenericType, IEnumerable<Assembly> assemblies);
        void DefaultRegistrations(IPelvazoAssemblyProvider pelvazoAssemblyProvider);
        void RegisterMaybe();
        void RegisterAttributedClasses(params Assembly[] assemblies);
        void RegisterBuildCallback(Action<IComponentContext> callback);
        IContainer Build();
    }
}
