/*
 * Hands out IFakeConstructor wrappers around a dependency scope. During an HTTP request, the scope
 * is built once and cached in HttpContext.Items, with an optional child scope for each state
 * pocket key; outside a request, each call wraps the global container. The state pocket path
 * creates the main request scope first, so DestroyRequestScopes, called at request end, finds
 * every cached entry under the main key's prefix.
 */
using System;
using System.Linq;
using System.Web;
using Pelvazo.DependencyInjection;
using Autofac.AttributeExtensions;

namespace GarmeFen.Portal.Modules
{
	/// <summary>
	/// The injector is one shared instance exposed as IFakeInjector, so per-request scopes are kept
	/// in the current request's Items rather than in fields.
	/// </summary>
	[SingleInstance(As = new[] { typeof(IFakeInjector) })]
	public class FakeInjector : IFakeInjector
	{
		public FakeInjector(IContainer globalContainer)
		{
			_globalContainer = globalContainer;
		}

		public IFakeConstructor Construct()
		{
			return CanGetRequestContext
				? new ScopedFakeConstructor(SingleRequestScope(HttpContext.Current))
				: new ScopedFakeConstructor(_globalContainer);
		}

		// Outside a request the key is ignored and the global container is wrapped, just as in
		// Construct.
		public IFakeConstructor LocateInStatePocket(string statePocketKey)
		{
			return CanGetRequestContext
				? new ScopedFakeConstructor(SingleRequestScopeForStatePocket(HttpContext.Current, statePocketKey))
				: new ScopedFakeConstructor(_globalContainer);
		}

		private static bool CanGetRequestContext => HttpContext.Current != null;

		private static ILifetimeScope SingleRequestScopeForStatePocket(HttpContext context, string statePocketKey)
		{
			// For the key "charts" the entry is "CurrentRequestLifetimeScopecharts". Sharing the
			// prefix lets DestroyRequestScopes match and remove it.
			var fullKey = RequestScopeKey + statePocketKey;
			if (context.Items.Contains(fullKey))
				return (ILifetimeScope)context.Items[fullKey];

			// Ensure the "global" request scope exists and use this in the child scope we create for the state pocket
			var globalRequestScope = SingleRequestScope(context);

			var requestScopeByStatePocketKey = RequestScoped.ForHttpContextInStatePocket<ILifetimeScope>(context, globalRequestScope, statePocketKey).Value;
			context.Items[fullKey] = requestScopeByStatePocketKey;
			return requestScopeByStatePocketKey;
		}

		private static ILifetimeScope SingleRequestScope(HttpContext context)
		{
			if (context.Items.Contains(RequestScopeKey))
				return (ILifetimeScope)context.Items[RequestScopeKey];

			var requestScope = RequestScoped.ForHttpContext<ILifetimeScope>(context, null).Value;
			context.Items[RequestScopeKey] = requestScope;
			return requestScope;
		}

		public static void DestroyRequestScopes(HttpContext context)
		{
			if (context != null)
			{
				if (context.Items.Contains(RequestScopeKey))
				{
					((ILifetimeScope)context.Items[RequestScopeKey]).Dispose();
					// A case-insensitive prefix match removes the main entry and every state
					// pocket entry. ToList takes a snapshot of the keys so that Items is not
					// changed while it is being enumerated. Only the main scope is disposed here.
					context.Items.Keys.OfType<string>()
						.Where(key => key.StartsWith(RequestScopeKey, StringComparison.OrdinalIgnoreCase))
						.ToList().ForEach(context.Items.Remove);
				}
			}
		}

		private const string RequestScopeKey = "CurrentRequestLifetimeScope";
		private readonly IContainer _globalContainer;
	}
}
