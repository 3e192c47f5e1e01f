/*
 * Finds the Autofac registrations that expose an event listener, command handler, request handler
 * or async request handler interface, wraps each in the matching adapter, and subscribes the
 * adapters to a service bus builder. The wrappers hold only the scope and registration, so the
 * real handlers are resolved later, once per message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Autofac
{
    public static class AutofacExtensions
    {
        public static T SubscribeAll<T>(this T builder, global::Autofac.ILifetimeScope scope) where T : IServiceBusBuilder
        {
            // Because handler is dynamic, Subscribe is bound at run time to the overload that
            // matches the wrapper's concrete handler interface.
            foreach (dynamic handler in 
                     WrappedRegisteredHandlers(scope, typeof(IBusEventListener<>), typeof(AutofacEventListener<>))
                             .Concat(WrappedRegisteredHandlers(scope, typeof(IBusCommandHandler<>), typeof(AutofacCommandHandler<>)))
                             .Concat(WrappedRegisteredHandlers(scope, typeof(IBusRequestHandler<,>), typeof(AutofacRequestHandler<,>)))
                             .Concat(WrappedRegisteredHandlers(scope, typeof(IAsyncBusRequestHandler<,>), typeof(AutofacAsyncRequestHandler<,>))))
            {
                builder.Subscribe(handler);
            }
            return builder;
        }

        private static IEnumerable<dynamic> WrappedRegisteredHandlers(global::Autofac.ILifetimeScope scope, Type openHandlerInterface, Type openWrapperInterface)
        {
            // Distinct applies per registration: if two services of one registration both expose
            // IBusCommandHandler<Foo>, that registration yields only one wrapper for it.
            return scope.ComponentRegistry
                        .Registrations
                        .SelectMany(registration => registration
                                                   .Services
                                                   .OfType<global::Autofac.Core.IServiceWithType>()
                                                   .SelectMany(ServiceInterfaces)
                                                   .Where(t => IsClosedHandlerInterface(openHandlerInterface, t))
                                                   .Distinct()
                                                   .Select(handlerType => Wrapper(openWrapperInterface, handlerType, scope, registration)));
        }
        
        private static IEnumerable<Type> ServiceInterfaces(global::Autofac.Core.IServiceWithType service)
        {
            return new[] { service.ServiceType }.Concat(service.ServiceType.GetInterfaces());
        }
        
        private static bool IsClosedHandlerInterface(Type handlerType, Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == handlerType;
        }

        private static object Wrapper(Type openWrapperInterface, Type handlerType, global::Autofac.ILifetimeScope scope, global::Autofac.Core.IComponentRegistration registration)
        {
            // Closes the open wrapper over the handler interface's type arguments, so
            // IBusCommandHandler<Foo> yields AutofacCommandHandler<Foo>.
            return Activator.CreateInstance(openWrapperInterface.MakeGenericType(handlerType.GetGenericArguments()), scope, registration);
        }
    }
}
