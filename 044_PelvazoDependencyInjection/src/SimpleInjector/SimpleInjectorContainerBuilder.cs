/*
 * Records registration requests as SimpleInjectorRegistration objects in a pending list and
 * applies them to one Simple Injector container only when Build or Configure runs, so order of
 * registration matters only at that point. Alongside that it adds Autofac-like behaviour to the
 * container: fallback resolution of unregistered types, Maybe<T>, attribute-driven registration
 * with keys and collections, and decorator chains. Build adds the built-in registrations, applies
 * the list, attaches a root scope to the resolved SimpleInjectorContainer and then runs the build
 * callbacks with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac.AttributeExtensions;
using SimpleInjector;
using SimpleInjector.Lifestyles;
using Pelvazo.Attributes;
using Pelvazo.Collections;
using Pelvazo.Reflection;
using Pelvazo.Reflection.Assemblies;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    public class SimpleInjectorContainerBuilder : ContainerBuilder
    {
        /// <summary>
        /// The single container every pending registration is applied to;
        /// SimpleInjectorLifetimeScope passes in a fresh child container here.
        /// </summary>
        private readonly Container _container;

        public SimpleInjectorContainerBuilder() : this(DefaultContainer())
        {
        }

        /// <summary>
        /// Unregistered concrete types are not built implicitly, so only the
        /// ResolveUnregisteredType handlers below can supply unregistered types; the async scoped
        /// lifestyle lets a scope flow across awaits.
        /// </summary>
        public static Container DefaultContainer() =>
            new Container {Options = {ResolveUnregisteredConcreteTypes = false, DefaultScopedLifestyle = new AsyncScopedLifestyle()}};

        /// <summary>
        /// Applied in insertion order by ApplyRegistrations; RegisterDecorated removes the
        /// decorator entries again so they are not applied on their own.
        /// </summary>
        private readonly List<SimpleInjectorRegistration> _registrations = new();

        /// <summary>
        /// Run in order by Build, after every registration is applied, each receiving the built
        /// container.
        /// </summary>
        private readonly List<Action<IComponentContext>> _buildCallbacks = new();

        public SimpleInjectorContainerBuilder(Container container)
        {
            _container = container;
        }

        public IRegistration RegisterInstance<TService>(TService instance, bool explicitlyExternallyOwned = false)
            where TService : class
        {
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

        /// <summary>
        /// The first type is registered as the implementation and each later one is passed to
        /// Decorate in the given order; an empty sequence throws from First.
        /// </summary>
        public IRegistration RegisterDecorated<TService>(IEnumerable<Type> insideOutTypes)
        {
            var registration = Register(new SimpleInjectorRegistration(insideOutTypes.First()));
            foreach (var t in insideOutTypes.Skip(1))
            {
                registration.Decorate(t);
            }

            return registration;
        }

        public IRegistration RegisterDecorated<TService>(params IRegistration[] insideOutRegistrations)
        {
            // The registrations come from RegisterType: the innermost one stays and the outer ones
            // become its decorators, in order, instead of registrations of their own.
            var registrations = insideOutRegistrations.Cast<SimpleInjectorRegistration>().ToArray();
            // Only the decorator's implementation type is carried over, so any service, key or
            // lifetime set on its own registration is dropped with it.
            foreach (var decorator in registrations.Skip(1))
            {
                _registrations.Remove(decorator);
                registrations[0].Decorate(decorator.ImplementationType);
            }

            return registrations[0];
        }

        /// <summary>
        /// Same inside-out order as RegisterDecorated, over open generic types: the first is the
        /// implementation, the rest decorate it in order.
        /// </summary>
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

        /// <summary>
        /// Goes straight to the container, skipping the pending list, so it takes effect at once
        /// and always as singletons for the implementations found in the assemblies.
        /// </summary>
        public void Register(Type openGenericType, IEnumerable<Assembly> assemblies)
        {
            _container.Register(openGenericType, assemblies, Lifestyle.Singleton);
        }

        /// <summary>
        /// As the Autofac registration source: a concrete class nobody registered is built as
        /// itself, an interface IFoo nobody registered by the class Foo beside it, and every
        /// implementation of an interface marked RegisterAllImplementations joins its collection.
        /// </summary>
        public void DefaultRegistrations(IPelvazoAssemblyProvider pelvazoAssemblyProvider)
        {
            // Fires only for a service type the container has no registration for, so anything
            // registered explicitly always takes precedence over this fallback.
            _container.ResolveUnregisteredType += (_, e) =>
            {
                var type = e.UnregisteredServiceType;
                // A class stands for itself; an interface is looked up by name, and a null result
                // means no fallback is registered.
                var implementation = type.IsInterface ? DirectImplementation(type) : type;
                // A fallback is registered as transient, so each resolution builds a new instance;
                // classes marked NoAutomaticRegistration are left unresolved.
                if (implementation != null && IsRegisterableType(implementation) && !implementation.HasCustomAttribute<NoAutomaticRegistrationAttribute>())
                {
                    e.Register(Lifestyle.Transient.CreateRegistration(implementation, _container));
                }
            };

            // Pairs each registerable type with each of its interfaces carrying
            // RegisterAllImplementationsAttribute, skipping pairs already pending as one of many
            // for that interface, so only registrations added before this call can suppress a
            // duplicate.
            var implementations =
                from assembly in pelvazoAssemblyProvider.Assemblies
                from type in assembly.GetTypesSafe().Where(IsRegisterableType)
                from collectionInterface in type.GetInterfaces().Where(i => i.HasCustomAttribute<RegisterAllImplementationsAttribute>())
                where !_registrations.Any(r => r.ImplementationType == type && r.IsOneOfMany(collectionInterface))
                select (type, collectionInterface);
            // ToList runs the whole query, duplicate check included, against the pending list as
            // it stood before this loop adds to it.
            foreach (var (type, collectionInterface) in implementations.ToList())
            {
                Register(new SimpleInjectorRegistration(type)).As(collectionInterface).AsOneOfMany();
            }
        }

        private static Type? DirectImplementation(Type interfaceType)
        {
            var implementation = interfaceType.Name.StartsWith("I", StringComparison.Ordinal)
                ? interfaceType.Assembly.GetType(interfaceType.Namespace + "." + interfaceType.Name.Substring(1))
                : null;
            // IsAssignableFrom returns false for a null type, so a missing class and a class not
            // implementing the interface both give null.
            return interfaceType.IsAssignableFrom(implementation) ? implementation : null;
        }

        /// <summary>
        /// Only top-level, non-abstract, non-generic classes qualify, excluding delegates and
        /// string.
        /// </summary>
        private static bool IsRegisterableType(Type type) =>
            type.IsClass && !type.IsSubclassOf(typeof(Delegate)) && !type.IsAbstract && !type.IsGenericType && !type.IsNested && type != typeof(string);

        /// <summary>
        /// Supplies Maybe&lt;T&gt; for any T: with a value when T is registered, else none.
        /// Simple Injector resolves reference types only, so this holds while Maybe&lt;T&gt; is a
        /// class; the struct Maybe&lt;T&gt; is refused by Simple Injector.
        /// </summary>
        public void RegisterMaybe()
        {
            // Runs only for unregistered types, so an explicit registration of a particular
            // Maybe<T> is used instead of this one.
            _container.ResolveUnregisteredType += (_, e) =>
            {
                var type = e.UnregisteredServiceType;
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(Maybe<>))
                {
                    return;
                }

                var valueType = type.GenericTypeArguments[0];
                // Maybe<T> must have a constructor taking the value and a has-value flag, in that
                // order.
                var constructor = type.GetConstructor(new[] { valueType, typeof(bool) })!;
                e.Register(() =>
                {
                    // The value is looked up at each resolution: an unregistered T gives a Maybe
                    // built from null and false, a registered one gives its instance and true.
                    var value = _container.GetRegistration(valueType)?.GetInstance();
                    return constructor.Invoke(new[] { value, value != null });
                });
            };
        }

        /// <summary>
        /// Registers the classes marked with the registration attributes as Autofac does: each as
        /// itself and as its services (keyed where the attribute has a key), with the attribute's
        /// lifetime. Simple Injector keeps one registration per service, so the last class
        /// registered as a service serves it alone, and every class joins the service's collection.
        /// </summary>
        public void RegisterAttributedClasses(params Assembly[] assemblies)
        {
            // Holds one entry per class and attribute, so a class with two RegistrationAttributes
            // appears twice; Distinct keeps a repeated assembly from doubling the entries.
            var marked = assemblies.Distinct()
                .SelectMany(a => a.GetTypesSafe())
                .Where(t => t.IsClass && !t.IsAbstract)
                .SelectMany(t => t.GetCustomAttributes<RegistrationAttribute>(false).Select(attribute => (type: t, attribute)))
                .ToList();
            // Maps each unkeyed service to the class that will serve it alone; GroupBy keeps
            // source order, so with class A then class B both declaring IFoo, Last picks B.
            var serving = marked.Where(m => m.attribute.Key == null)
                .SelectMany(m => ServicesOf(m.type, m.attribute).Select(service => (service, m.type)))
                .GroupBy(s => s.service)
                .ToDictionary(g => g.Key, g => g.Last().type);

            foreach (var classAttributes in marked.GroupBy(m => m.type, m => m.attribute))
            {
                var type = classAttributes.Key;
                // The first attribute's lifetime is used for every registration of the class, even
                // where its other attributes name a different lifetime.
                var lifetime = classAttributes.First().Lifestyle;
                // Every marked class is registered as itself, which keyed lookups need because
                // they resolve the implementation type.
                var registration = WithLifetime(Register(new SimpleInjectorRegistration(type)).AsSelf(), lifetime);
                // Keyed services are added to the self registration; a keyed attribute naming no
                // services adds no keyed entry.
                foreach (var attribute in classAttributes.Where(a => a.Key != null))
                {
                    foreach (var service in ServicesOf(type, attribute))
                    {
                        registration.Keyed(attribute.Key!, service);
                    }
                }

                var services = classAttributes.Where(a => a.Key == null).SelectMany(a => ServicesOf(type, a)).Distinct().ToList();
                // The lookup always finds an entry because both come from the same unkeyed
                // attributes; in the A and B example only B is registered as IFoo.
                foreach (var service in services.Where(s => serving[s] == type))
                {
                    registration.As(service);
                }

                // A second registration of the class joins each of its services' collections, so
                // IEnumerable<IFoo> yields both A and B while IFoo yields only B.
                if (services.Count > 0)
                {
                    var collection = WithLifetime(Register(new SimpleInjectorRegistration(type)), lifetime).AsOneOfMany();
                    services.ForEach(s => collection.As(s));
                }
            }
        }

        /// <summary>
        /// Explicit As types win; otherwise AsImplementedInterfaces gives all interfaces except
        /// IDisposable; otherwise the class has no services beyond itself.
        /// </summary>
        private static Type[] ServicesOf(Type type, RegistrationAttribute attribute) =>
            attribute.As.Length > 0 ? attribute.As
            : attribute.AsImplementedInterfaces ? type.GetInterfaces().Where(i => i != typeof(IDisposable)).ToArray()
            : Type.EmptyTypes;

        /// <summary>
        /// Any lifestyle other than the two named ones falls back to a new instance per dependency.
        /// </summary>
        private static IRegistration WithLifetime(IRegistration registration, ComponentLifestyle lifestyle) =>
            lifestyle switch
            {
                ComponentLifestyle.SingleInstance => registration.SingleInstance(),
                ComponentLifestyle.InstancePerLifetimeScope => registration.InstancePerLifetimeScope(),
                _ => registration.InstancePerDependency(),
            };

        public void RegisterBuildCallback(Action<IComponentContext> callback)
        {
            _buildCallbacks.Add(callback);
        }

        /// <summary>
        /// Only records the registration; nothing reaches the container until ApplyRegistrations
        /// runs.
        /// </summary>
        private SimpleInjectorRegistration Register(SimpleInjectorRegistration registration)
        {
            _registrations.Add(registration);
            return registration;
        }

        public IContainer Build()
        {
            // Registered straight on the container with no types, ahead of the pending list, for
            // StartStartables to resolve the IStartable collection.
            _container.Collection.Register<IStartable>(Type.EmptyTypes);

            // IIndex is served by SimpleInjectorIndex, which receives the keyed service entries
            // and resolves by key.
            RegisterGeneric(typeof(SimpleInjectorIndex<,>)).As(typeof(IIndex<,>));
            RegisterType<SimpleInjectorContainer>().AsSelf().As<IContainer>().SingleInstance();
            // One SimpleInjectorLifetimeScope per scope, so each BeginLifetimeScope resolves a new
            // object to attach its scope to rather than reusing the caller.
            RegisterType<SimpleInjectorLifetimeScope>().AsSelf().As<ILifetimeScope>().As<IComponentContext>().InstancePerLifetimeScope();

            ApplyRegistrations();

            // Simple Injector locks a container at its first resolution, so no registration can be
            // applied after this line.
            var container = _container.GetInstance<SimpleInjectorContainer>();
            // The container object is built without a scope, so the root scope is attached after
            // resolution and before any callback uses it.
            container.SetScope(new RootScope(_container));
            
            foreach (var callback in _buildCallbacks)
            {
                callback(container);
            }

            return container;
        }

        /// <summary>
        /// Applies the pending registrations at once without Build's built-in ones;
        /// SimpleInjectorLifetimeScope uses this to fill a child container.
        /// </summary>
        public void Configure(Action<ContainerBuilder> configure)
        {
            configure(this);
            ApplyRegistrations();
        }

        private void ApplyRegistrations()
        {
            // Pending registrations reach the container in the order they were added.
            foreach (var registration in _registrations)
            {
                registration.Configure(_container);
            }
        }
    }
}
