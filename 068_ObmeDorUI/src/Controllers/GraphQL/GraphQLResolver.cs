using Autofac.AttributeExtensions;
using GraphQL;
using Pelvazo.DependencyInjection;

namespace ObmeDor.UI.Controllers.GraphQL
{
    [InstancePerDependency(As = new[] { typeof(IDependencyResolver) })]
    public class GraphQLResolver : IDependencyResolver, IDisposable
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
            return scope.Resolve(type);
        }

        public void Dispose()
        {
            scope.Dispose();
        }
    }
}
