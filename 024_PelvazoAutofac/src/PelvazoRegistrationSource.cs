using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Features.Scanning;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace Pelvazo.Autofac
{
    /// <summary>
    /// Supplies registrations on demand for types that no registration covers yet, following naming
    /// and attribute conventions.
    /// </summary>
    public class PelvazoRegistrationSource : IRegistrationSource
    {
        private readonly IPelvazoAssemblyProvider _pelvazoAssemblyProvider;
        private readonly HashSet<Type> _typesBeingCheckedForExistingRegistrations = new HashSet<Type>();

        public PelvazoRegistrationSource(IPelvazoAssemblyProvider pelvazoAssemblyProvider)
        {
            _pelvazoAssemblyProvider = pelvazoAssemblyProvider;
        }

        public IEnumerable<IComponentRegistration> RegistrationsFor([NotNull] Service service, [NotNull] Func<Service, IEnumerable<IComponentRegistration>> registrationAccessor)
        {
            // While this source asks the container for existing registrations of a type, that
            // lookup comes back into this method for the same type; returning nothing here stops
            // the recursion and lets the lookup see only registrations made elsewhere.
            if (_typesBeingCheckedForExistingRegistrations.Contains((service as TypedService)?.ServiceType))
            {
                return Enumerable.Empty<IComponentRegistration>();
            }

            var registrationProvider = new RegistrationProvider(_pelvazoAssemblyProvider, t => GetExistingRegistrations(registrationAccessor, t));

            return registrationProvider.RegistrationsForServicesRecursive(service.ToEnumerable());
        }

        private IEnumerable<IComponentRegistration> GetExistingRegistrations(Func<Service, IEnumerable<IComponentRegistration>> registrationAccessor, Type type)
        {
            try
            {
                // The type stays in the set only for the duration of the accessor call, so the
                // guard above applies to the nested lookup and never to later requests.
                _typesBeingCheckedForExistingRegistrations.Add(type);
                return registrationAccessor(new TypedService(type));
            }
            finally
            {
                _typesBeingCheckedForExistingRegistrations.Remove(type);
            }
        }

        /// <summary>
        /// This source builds components from scanned types; it does not wrap existing
        /// registrations.
        /// </summary>
        public bool IsAdapterForIndividualComponents => false;

        private class RegistrationProvider
        {
            private readonly IPelvazoAssemblyProvider _pelvazoAssemblyProvider;
            private readonly Func<Type, IEnumerable<IComponentRegistration>> _getExistingRegistrations;

            public RegistrationProvider(IPelvazoAssemblyProvider pelvazoAssemblyProvider, Func<Type, IEnumerable<IComponentRegistration>> getExistingRegistrations)
            {
                _pelvazoAssemblyProvider = pelvazoAssemblyProvider;
                _getExistingRegistrations = getExistingRegistrations;
            }

            public IEnumerable<IComponentRegistration> RegistrationsForServicesRecursive(IEnumerable<Service> services)
            {
                return services.OfType<IServiceWithType>()
                    .Select(s => s.ServiceType)
                    .SelectMany(RegistrationsForType)
                    .SelectMany(r => r.ToEnumerable().Concat(RegistrationsForServicesRecursive(r.Services)));
            }

            private IEnumerable<IComponentRegistration> RegistrationsForType(Type type)
            {
                // Collection interfaces are handled before the existing-registration check,
                // because a collection must still pick up every implementation even when some are
                // already registered.
                if (type.HasCustomAttribute<RegisterAllImplementationsAttribute>())
                {
                    return AllImplementationRegistrations(type);

                }
                if (HasExistingRegistration(type))
                {
                    return Enumerable.Empty<IComponentRegistration>();
                }

                if (IsRegisterableType(type) && !type.HasCustomAttribute<NoAutomaticRegistrationAttribute>())
                {
                    return StandardRegistration(type).ToEnumerable();
                }
                if (type.IsInterface)
                {
                    return DirectImplementationRegistration(type);
                }

                return Enumerable.Empty<IComponentRegistration>();
            }

            private IEnumerable<IComponentRegistration> AllImplementationRegistrations(Type interfaceType)
            {
                return _pelvazoAssemblyProvider.Assemblies.SelectMany(a => Implementations(interfaceType, a))
                    .Where(implementation => !AlreadyRegisteredAsInterface(interfaceType, implementation)).SelectMany(RegistrationsForType);
            }

            private static IEnumerable<Type> Implementations(Type interfaceType, System.Reflection.Assembly a)
            {
                return a.GetTypesSafe().Where(derivedType => interfaceType.IsAssignableFrom(derivedType) && !derivedType.IsAbstract);
            }

            private bool AlreadyRegisteredAsInterface(Type interfaceType, Type implementationType)
            {
                return _getExistingRegistrations(interfaceType).Any(r => r.Activator.LimitType == implementationType);
            }

            private IEnumerable<IComponentRegistration> DirectImplementationRegistration(Type interfaceType)
            {
                return GetDirectImplementation(interfaceType).Maybe().SelectMany(RegistrationsForType);
            }

            private static Type GetDirectImplementation(Type interfaceType)
            {
                // A direct implementation exists only by naming convention: for an interface named
                // "IFoo", the class "Foo" in the same namespace and assembly.
                if (!interfaceType.Name.StartsWith("I", StringComparison.Ordinal))
                {
                    return null;
                }
                string typeName = interfaceType.Namespace + "." + interfaceType.Name.Substring(1);

                // GetType returns null when no such class exists, and IsAssignableFrom returns
                // false for null, so a missing class and a same-named unrelated class both end up
                // as null.
                Type implementationType = interfaceType.Assembly.GetType(typeName);
                if (!interfaceType.IsAssignableFrom(implementationType))
                {
                    return null;
                }
                return implementationType;
            }

            private bool HasExistingRegistration(Type type)
            {
                return _getExistingRegistrations(type).Any();
            }

            private static bool IsRegisterableType(Type type)
            {
                // Only concrete, non-generic, top-level classes can be built from their type
                // alone; delegates and string are left out.
                return type.IsClass && !type.IsSubclassOf(typeof(Delegate)) && !type.IsAbstract && !type.IsGenericType && !type.IsNested && type != typeof(string);
            }

            private IComponentRegistration StandardRegistration(Type type)
            {
                var registrationBuilder = RegistrationBuilder.ForType(type).AsSelf();

                RegisterAsOwnInterface(type, registrationBuilder);

                // A class marked with ImplementationFor is exposed on its collection interfaces
                // only under its keys, so it stays out of the unkeyed collections.
                if (type.HasCustomAttribute<ImplementationForAttribute>())
                {
                    RegisterAsKeyedImplementation(type, registrationBuilder);
                }
                else
                {
                    RegisterAsCollectionInterfaces(type, registrationBuilder);
                }

                return registrationBuilder.CreateRegistration();
            }

            private void RegisterAsOwnInterface(Type type, IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder)
            {
                // The own interface must match exactly by assembly, namespace and "I" + class
                // name; for "Foo" that is "IFoo" beside it.
                Type iself = type.GetInterfaces().FirstOrDefault(i => i.Assembly == type.Assembly && i.Namespace == type.Namespace && i.Name == "I" + type.Name);

                // If the interface is already registered, the class is exposed only as itself, so
                // the existing registration is not replaced.
                if (iself != null && !HasExistingRegistration(iself))
                {
                    registrationBuilder.As(iself);
                }
            }

            private static void RegisterAsCollectionInterfaces(Type type, IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder)
            {
                registrationBuilder.As(ImplementedCollectionInterfaces(type).ToArray());
            }

            private static void RegisterAsKeyedImplementation(Type type, IRegistrationBuilder<object, ConcreteReflectionActivatorData, SingleRegistrationStyle> registrationBuilder)
            {
                var implementationFors = type.GetCustomAttributes<ImplementationForAttribute>();
                foreach (var interfaceType in ImplementedCollectionInterfaces(type))
                {
                    // Every key in KeyedBy is paired with every collection interface; two keys and
                    // three interfaces give six keyed services.
                    foreach (var key in implementationFors.SelectMany(i => i.KeyedBy))
                    {
                        registrationBuilder.Keyed(key, interfaceType);
                    }
                }
            }

            private static IEnumerable<Type> ImplementedCollectionInterfaces(Type type)
            {
                return type.GetInterfaces().Where(i => i.HasCustomAttribute<RegisterAllImplementationsAttribute>());
            }
        }
    }
}
