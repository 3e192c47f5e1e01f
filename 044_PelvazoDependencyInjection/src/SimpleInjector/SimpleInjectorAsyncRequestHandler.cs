/*
 * Stands in on the bus for a registered asynchronous request handler. Each Respond call has the
 * base class open a new lifetime scope, resolve the real handler there and return that handler's
 * observable for the request.
 */
using System;
using SimpleInjector;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorAsyncRequestHandler<TRequest, TResponse>
        : SimpleInjectorMessageHandler<IAsyncBusRequestHandler<TRequest, TResponse>>,
            IAsyncBusRequestHandler<TRequest, TResponse>
        where TRequest : class, IBusRequest<TRequest, TResponse>
        where TResponse : class
    {
        public SimpleInjectorAsyncRequestHandler(ILifetimeScope scope, InstanceProducer handlerRegistration)
            : base(scope, handlerRegistration)
        {
        }

        public IObservable<TResponse> Respond(TRequest request)
        {
            return Delegate(handler => handler.Respond(request));
        }
    }
}
