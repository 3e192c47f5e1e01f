/*
 * Finds every current container registration whose service type is, or implements, a closed bus
 * handler interface and subscribes one wrapper for it to the bus builder. Four handler families
 * are covered in order: event listeners, command handlers, request handlers and asynchronous
 * request handlers. Each wrapper is created with the lifetime scope and the registration, so the
 * handler itself is resolved per message rather than at subscription time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleInjector;
using Pelvazo.Collections;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal static class SimpleInjectorServiceBusExtensions
    {
        public static T SubscribeAll<T>(this T builder, Container container, ILifetimeScope scope)
            where T : IServiceBusBuilder
        {
            foreach (var subscriber in WrappedRegisteredHandlers(container, typeof(IBusEventListener<>),
                                 typeof(SimpleInjectorEventListener<>), scope)
                             .Concat(WrappedRegisteredHandlers(container, typeof(IBusCommandHandler<>),
                                 typeof(SimpleInjectorCommandHandler<>), scope))
                             .Concat(WrappedRegisteredHandlers(container, typeof(IBusRequestHandler<,>),
                                 typeof(SimpleInjectorRequestHandler<,>), scope))
                             .Concat(WrappedRegisteredHandlers(container, typeof(IAsyncBusRequestHandler<,>),
                                 typeof(SimpleInjectorAsyncRequestHandler<,>), scope)))
            {
                // The dynamic cast selects the Subscribe overload from the wrapper's runtime type;
                // with no matching overload the call fails at run time with a binder exception.
                builder.Subscribe((dynamic) subscriber);
            }

            return builder;
        }

        private static IEnumerable<object> WrappedRegisteredHandlers(Container container, Type openHandlerInterface,
            Type openWrapperInterface, ILifetimeScope scope)
        {
            // Example: a registration whose service type Foo implements IBusEventListener<A> and
            // IBusEventListener<B> yields two pairs, one per closed interface, each getting its
            // own wrapper.
            return container.GetCurrentRegistrations()
                .SelectMany(registration =>
                    registration.ServiceType.ToEnumerable()
                        .SelectMany(ServiceInterfaces)
                        .Where(t => IsClosedHandlerInterface(openHandlerInterface, t))
                        .Distinct()
                        .Select(handlerType => (registration, handlerType)))
                // A handler class reached through several registrations (as itself, as its
                // interface, in its collection) is subscribed once.
                .GroupBy(h => (h.registration.Registration.ImplementationType, h.handlerType))
                .Select(g => Wrapper(openWrapperInterface, g.Key.handlerType, scope, g.First().registration));
        }

        private static IEnumerable<Type> ServiceInterfaces(Type serviceType)
        {
            // The service type itself is included, so a registration made directly as a handler
            // interface is found too.
            return new[] {serviceType}.Concat(serviceType.GetInterfaces());
        }

        private static bool IsClosedHandlerInterface(Type handlerType, Type serviceType)
        {
            // Matches only types whose generic definition is exactly the open handler interface;
            // non-generic types never match.
            return serviceType.IsGenericType && serviceType.GetGenericTypeDefinition() == handlerType;
        }

        private static object Wrapper(Type openWrapperInterface, Type handlerType, ILifetimeScope scope,
            InstanceProducer registration)
        {
            // The wrapper is closed over the handler interface's generic arguments and receives
            // the subscribing lifetime scope plus the registration, so the handler is resolved per
            // message, not now.
            return Activator.CreateInstance(openWrapperInterface.MakeGenericType(handlerType.GetGenericArguments()),
                scope, registration);
        }
    }
}
