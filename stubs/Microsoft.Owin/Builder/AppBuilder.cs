// Stand-in for Microsoft.Owin's pipeline builder (the package can't be had here), written from the
// callers: middleware is added as Func<AppFunc, AppFunc> and built into one AppFunc.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Builder
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    /// <summary>Builds an OWIN pipeline; a request that no middleware answers ends with 404.</summary>
    public class AppBuilder : IAppBuilder
    {
        private readonly List<Func<AppFunc, AppFunc>> _middleware = new List<Func<AppFunc, AppFunc>>();

        public AppBuilder() : this(new Dictionary<string, object>())
        {
        }

        private AppBuilder(IDictionary<string, object> properties)
        {
            Properties = properties;
        }

        public IDictionary<string, object> Properties { get; }

        public IAppBuilder Use(object middleware, params object[] args)
        {
            if (middleware is Func<AppFunc, AppFunc> component)
            {
                _middleware.Add(component);
                return this;
            }

            throw new NotSupportedException("Middleware of type " + middleware?.GetType().FullName + " is not supported; use Func<AppFunc, AppFunc>.");
        }

        public object Build(Type returnType)
        {
            if (returnType != typeof(AppFunc) && returnType != typeof(object))
                throw new NotSupportedException("Only " + typeof(AppFunc).FullName + " pipelines can be built.");

            AppFunc app = NotFound;
            for (var i = _middleware.Count - 1; i >= 0; i--)
                app = _middleware[i](app);
            return app;
        }

        public IAppBuilder New() => new AppBuilder(Properties);

        private static Task NotFound(IDictionary<string, object> environment)
        {
            environment["owin.ResponseStatusCode"] = 404;
            return Task.CompletedTask;
        }
    }
}
