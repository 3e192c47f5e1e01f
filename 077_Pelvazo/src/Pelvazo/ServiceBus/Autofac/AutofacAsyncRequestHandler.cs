/*
 * Adapts an Autofac component registration to the async request handler interface; each Respond
 * call resolves the handler in a new child lifetime scope and returns that handler's observable of
 * responses.
 */
using System;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Autofac
{
    internal class AutofacAsyncRequestHandler<TRequest, TResponse> : AutofacMessageHandler<IAsyncBusRequestHandler<TRequest, TResponse>>, IAsyncBusRequestHandler<TRequest, TResponse>
        where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class
    {
        public AutofacAsyncRequestHandler(global::Autofac.ILifetimeScope scope, global::Autofac.Core.IComponentRegistration registration) : base(scope,registration)
        {
        }

        public IObservable<TResponse> Respond(TRequest request)
        {
            return Delegate(handler => handler.Respond(request));
        }
    }
}
