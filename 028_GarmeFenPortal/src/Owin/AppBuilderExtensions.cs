/*
 * Adds an injected middleware object to the OWIN pipeline through its Invoke method.
 */
using global::Owin;

namespace GarmeFen.Portal.Owin;

internal static class AppBuilderExtensions
{
    public static void UsePelvazoMiddleware(this IAppBuilder app, IPelvazoOwinMiddleware pelvazoOwinMiddleware) => app.Use(pelvazoOwinMiddleware.Invoke);
}
