/*
 * Resolves services through whatever ISimpleInjectorScope is held in Scope, which is a root
 * container, a Simple Injector scope or a child container scope. Collection requests go to the
 * container's registered instances, keyed requests search the SimpleInjectorKeyedService entries
 * and then resolve the matching implementation type, and optional requests check for a
 * registration before resolving. Subclasses use the protected constructor and attach Scope
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleInjector;
using Pelvazo.Collections;
using Pelvazo.Reflection;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorComponentContext : IComponentContext
    {
        /// <summary>
        /// Every resolution goes through this, so it must be set before the first Resolve;
        /// SimpleInjectorLifetimeScope sets it through SetScope.
        /// </summary>
        protected ISimpleInjectorScope Scope;

        protected SimpleInjectorComponentContext()
        {
        }

        public SimpleInjectorComponentContext(Container container)
        {
            Scope = new RootScope(container);
        }

        public TService Resolve<TService>()
        {
            return (TService) Resolve(typeof(TService));
        }

        public object Resolve(Type serviceType)
        {
            // Only IEnumerable<T> itself is treated as a collection request and resolved as all
            // registered T. Other types, including concrete collections, resolve as ordinary services.
            var enumerable =
                serviceType.IsGenericType && serviceType.GetGenericTypeDefinition() == typeof(IEnumerable<>)
                    ? serviceType.GenericTypeArguments[0]
                    : null;

            if (enumerable != null)
            {
                // Answers from the container's registered collection for the element type rather
                // than through Scope.GetInstance.
                return Scope.Container.GetAllInstances(enumerable);
            }

            return Scope.GetInstance(serviceType);
        }

        public TService ResolveKeyed<TService>(object key)
        {
            if (!TryResolveKeyed(key, out TService instance))
            {
                throw new InvalidOperationException(
                    $"No service of type {typeof(TService).FullName} keyed with {key}");
            }

            return instance;
        }

        protected bool TryResolveKeyed<TService>(object key, out TService instance)
        {
            // The first entry wins whose key equals the requested one by object.Equals and whose
            // service type is exactly TService; a key registered for a base interface does not
            // match a request for a derived one.
            var type = Scope.Container.GetAllInstances<SimpleInjectorKeyedService>()
                .FirstOrDefault(s => Equals(key, s.Key) && s.ServiceType == typeof(TService))?.ImplementationType;

            if (type == null)
            {
                instance = default;
                return false;
            }

            // The implementation type, not TService, is resolved, so the keyed class must itself
            // be resolvable; RegisterAttributedClasses registers every marked class as itself for
            // this reason.
            instance = (TService) Resolve(type);
            return true;
        }

        public object ResolveOptional(Type serviceType)
        {
            // An unregistered type gives null instead of the exception Resolve would raise.
            return IsRegistered(serviceType) ? Resolve(serviceType) : null;
        }

        public bool IsRegistered(Type serviceType)
        {
            return Scope.Container.GetRegistration(serviceType) != null;
        }
    }
}
