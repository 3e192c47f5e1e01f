using System.Collections.Generic;
using System.Linq;
using SimpleInjector;
using Pelvazo.ServiceBus.Api;

namespace Pelvazo.DependencyInjection.SimpleInjector
{
    internal class SimpleInjectorRequestHandler<TRequest, TResponse>
        : SimpleInjectorMessageHandler<IBusRequestHandler<TRequest, TResponse>>, IBusRequestHandler<TRequest, TResponse>
        where TRequest : class, IBusRequest<TRequest, TResponse>
        where TResponse : class
    {
        public SimpleInjectorRequestHandler(ILifetimeScope scope, InstanceProducer handlerRegistration)
            : base(scope, handlerRegistration)
        {
        }

        public IEnumerable<TResponse> Respond(TRequest request)
        {
            // The scope ends when Respond returns, so a lazily evaluated sequence is materialized
            // before its scope is disposed.
            return Delegate(h => h.Respond(request).ToList());
        }
    }
}
