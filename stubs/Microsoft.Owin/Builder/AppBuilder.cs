// Stand-in for Microsoft.Owin's pipeline builder (the package can't be had here), written from the
// callers: middleware is added as Func<AppFunc, AppFunc>, as a middleware type (constructed with the next
// component and the given arguments: an AppFunc or an OwinMiddleware next) or as an OwinMiddleware, and
// built into one AppFunc.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Builder
{
    using AppFunc = Func<IDictionary<string, object>, Task>;

    /// <summary>Builds an OWIN pipeline; a request that no middleware answers ends with the default app (404 unless the host sets "builder.DefaultApp").</summary>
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
            switch (middleware)
            {
                case Func<AppFunc, AppFunc> component:
                    _middleware.Add(component);
                    return this;
                case Type type:
                    _middleware.Add(next => Construct(type, next, args));
                    return this;
                case Func<IOwinContext, Func<Task>, Task> handler:
                    // C# 10+ binds app.Use(middleware.Invoke) here (a method group has a natural type now)
                    // instead of to the extension Use(app, handler): the same inline middleware.
                    return global::Owin.AppBuilderUseExtensions.Use(this, handler);
                case Func<OwinMiddleware, OwinMiddleware> owinComponent:
                    _middleware.Add(next => ToAppFunc(owinComponent(new AppFuncMiddleware(next))));
                    return this;
                default:
                    throw new NotSupportedException("Middleware of type " + middleware?.GetType().FullName + " is not supported.");
            }
        }

        public object Build(Type returnType)
        {
            if (returnType != typeof(AppFunc) && returnType != typeof(object))
                throw new NotSupportedException("Only " + typeof(AppFunc).FullName + " pipelines can be built.");

            AppFunc app = Properties.TryGetValue("builder.DefaultApp", out var defaultApp) && defaultApp is AppFunc d ? d : NotFound;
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

        /// <summary>Creates a middleware type with (next, args...); next is handed over as an AppFunc or an OwinMiddleware, as the constructor takes it.</summary>
        private static AppFunc Construct(Type type, AppFunc next, object[] args)
        {
            foreach (var constructor in type.GetConstructors().Where(c => c.GetParameters().Length == args.Length + 1))
            {
                var parameters = constructor.GetParameters();
                object nextArgument;
                if (parameters[0].ParameterType.IsAssignableFrom(typeof(AppFunc))) nextArgument = next;
                else if (parameters[0].ParameterType.IsAssignableFrom(typeof(OwinMiddleware))) nextArgument = new AppFuncMiddleware(next);
                else continue;
                if (!args.Select((a, i) => a == null ? !parameters[i + 1].ParameterType.IsValueType : parameters[i + 1].ParameterType.IsInstanceOfType(a)).All(ok => ok))
                    continue;

                var instance = constructor.Invoke(new[] { nextArgument }.Concat(args).ToArray());
                if (instance is OwinMiddleware owinMiddleware)
                    return ToAppFunc(owinMiddleware);
                var invoke = type.GetMethod("Invoke", new[] { typeof(IDictionary<string, object>) })
                             ?? throw new MissingMethodException(type.FullName, "Invoke");
                return (AppFunc)invoke.CreateDelegate(typeof(AppFunc), instance);
            }
            throw new MissingMethodException("No constructor of " + type.FullName + " takes the next component and " + args.Length + " given argument(s).");
        }

        internal static AppFunc ToAppFunc(OwinMiddleware middleware) =>
            middleware is AppFuncMiddleware transition ? transition.Next : env => middleware.Invoke(new OwinContext(env));

        /// <summary>The rest of an AppFunc pipeline seen as an OwinMiddleware.</summary>
        private sealed class AppFuncMiddleware : OwinMiddleware
        {
            public AppFuncMiddleware(AppFunc next) : base(null) => Next = next;

            public new AppFunc Next { get; }

            public override Task Invoke(IOwinContext context) => Next(context.Environment);
        }
    }
}
