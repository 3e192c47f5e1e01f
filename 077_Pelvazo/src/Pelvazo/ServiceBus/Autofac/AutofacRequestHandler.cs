/*
 * Adapts an Autofac registration to the synchronous request handler interface, resolving the
 * handler in a new child scope per Respond call and returning its responses as a list.
 */
using System.Collections.Generic;
using System.Linq;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.ServiceBus.Autofac
{
    internal class AutofacRequestHandler<TRequest, TResponse> : AutofacMessageHandler<IBusRequestHandler<TRequest, TResponse>>, IBusRequestHandler<TRequest, TResponse>
        where TRequest : class, IBusRequest<TRequest, TResponse> where TResponse : class
    {
        public AutofacRequestHandler(global::Autofac.ILifetimeScope scope, global::Autofac.Core.IComponentRegistration registration) : base(scope,registration)
        {
        }

        public IEnumerable<TResponse> Respond(TRequest request)
        {
            // The result is materialized here, because the scope is disposed when Respond returns.
            return Delegate(handler => handler.Respond(request).ToList());
        }
    }
}
