using System;
using System.Web;
using System.Web.Routing;
using System.Web.SessionState;
using Pelvazo.Attributes;
using GarmeFen.Core;
using GarmeFen.Core.Security;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core.Resources;

namespace GarmeFen.Portal.Modules
{
    /// <summary>
    /// Helper class for creating request and session scopes. When creating
    /// new scopes for HTTP context request processing, use the methods
    /// provided here rather than calling GlobalScope.BeginScope.
    /// </summary>
	public static class RequestScoped
	{
        /// <summary>
        /// Inserts the request mdule and data model, as well as the user-specific module
        /// (assuming there is a current logged in user), and the session module, at the
        /// beginning of the provided builder.
        /// </summary>
        /// <typeparam name="T">The return type of the scope</typeparam>
        /// <param name="context">Context containing the request and (possibly) the session state</param>
        /// <param name="configurationAction">An action that registers any HTTP context specific services in the container</param>
        public static IScoped<T> ForHttpContext<T>(HttpContext context, Action<ContainerBuilder> configurationAction = null)
        {
            // Fails before any scope is begun, so a missing context never leaves a half-built
            // scope behind.
            if (context == null) throw new ArgumentNullException("context");
            // A no-op default lets the scope builder call the action without a null check.
            configurationAction ??= builder => {};
            return GlobalScope.BeginScope<T>(builder =>
            {
                // Request, user and session registrations are added before the caller's action, so
                // the caller's registrations always come after them.
                RegisterRequestAndSession(builder, context.Request.RequestContext);
                configurationAction(builder);
            });
        }

        private static void RegisterRequestAndSession(ContainerBuilder builder, RequestContext requestContext)
        {
            builder.RegisterModule(new RequestModule(requestContext));
            // Anonymous requests get a scope with no user module.
            if (User.CurrentUser != null)
            {
                builder.RegisterModule(new UserModule(User.CurrentUser));
            }

            // ASP.NET leaves Session null when the handler has no session state, and then no
            // session module is added.
            var session = requestContext.HttpContext.Session;
            if (session != null)
            {
                new SessionModule().Configure(builder, session);
            }
        }

        /// <summary>
        /// Gets or creates the scope using the state pocket view state. Resolves
        /// IStatePocketViewStateProvider from the parent container.
        /// </summary>
        /// <typeparam name="T">The return type of the scope</typeparam>
        /// <exception cref="ArgumentNullException"><paramref name="context"/> is <see langword="null" />. </exception>
        public static IScoped<T> ForHttpContextInStatePocket<T>([NotNull] HttpContext context, ILifetimeScope parent, string statePocketKey)
        {
            if (context == null) throw new ArgumentNullException("context");
            // Both services come from the parent scope, not from GlobalScope.
            var provider = parent.Resolve<IStatePocketViewStateProvider>();
            var viewStateScopeFactory = parent.Resolve<IViewStateScopeFactory>();
            var viewState = provider.GetOrCreate(statePocketKey);
            // This scope is built by the view-state factory rather than GlobalScope.BeginScope.
            return new Scoped<T>(viewStateScopeFactory.Create(viewState, context.Request.RequestContext));
        }
	}
}
