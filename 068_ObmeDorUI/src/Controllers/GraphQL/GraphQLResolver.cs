/*
 * Adapts an Autofac lifetime scope to IServiceProvider for GraphQL. It is registered per
 * dependency, so each consumer gets its own resolver over the injected scope.
 */
using Autofac.AttributeExtensions;
using GraphQL;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Controllers.GraphQL
{
    [InstancePerDependency(As = new[] { typeof(IServiceProvider) })]
    public class GraphQLResolver : IServiceProvider, IDisposable
    {
        private readonly ILifetimeScope scope;

        public GraphQLResolver(ILifetimeScope scope)
        {
            this.scope = scope;
        }

        public T Resolve<T>()
        {
            return (T) Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            // Resolve throws for unregistered types, while GetService below returns null for them.
            return scope.Resolve(type);
        }

        public object GetService(Type serviceType) => scope.TryResolve(serviceType, out var service) ? service : null;

        public void Dispose()
        {
            // This disposes the injected scope itself, not a child scope, which releases
            // everything resolved from it.
            scope.Dispose();
        }
    }
}
