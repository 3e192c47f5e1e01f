/*
 * Fluent helpers that add registrations to a view scope builder. Each one returns the builder
 * context so calls can be chained, and the conditional ones return it unchanged when their input
 * is absent.
 */
using GarmeFen.Core.Security;
using GarmeFen.Portal.Printing;
using Pelvazo.DependencyInjection;
using Pelvazo.Web.Core;
using Pelvazo.Web.Core.Resources;
using System.Web.Routing;

namespace GarmeFen.Portal.Modules;

public static class ViewScopeBuilderExtensions
{
    public static IViewScopeBuilderContext WithViewConfiguration(this IViewScopeBuilderContext builder)
    {
        return builder.WithRegisteredConfiguration<IViewModule>((c, b) => c.ConfigureForView(b));
    }

    public static IViewScopeBuilderContext WithPrintConfiguration(this IViewScopeBuilderContext builder)
    {
        // PrintModule is added to the chain ahead of the per-resource IPrintModule configurations.
        return builder
            .WithModule<PrintModule>()
            .WithRegisteredConfiguration<IPrintModule>((c, b) => c.ConfigureForPrint(b));
    }

    public static IViewScopeBuilderContext WithConstrainedViewConfiguration(this IViewScopeBuilderContext builder)
    {
        return builder.WithRegisteredConfiguration<IConstrainedViewModule>((c, b) => c.ConfigureForConstrainedView(b));
    }

    public static IViewScopeBuilderContext WithModule(this IViewScopeBuilderContext builder, Module module)
    {
        return builder.WithConfiguration(b => b.RegisterModule(module));
    }

    public static IViewScopeBuilderContext WithModule<T>(this IViewScopeBuilderContext builder) where T : Module, new()
    {
        return builder.WithConfiguration(b => b.RegisterModule<T>());
    }

    public static IViewScopeBuilderContext WithRequestContext(this IViewScopeBuilderContext builder, ISessionModule sessionModule, RequestContext requestContext)
    {
        // Reassigning builder keeps whatever context each call returns, so the session
        // configuration attaches to the context that already holds the RequestModule.
        builder = builder.WithModule(new RequestModule(requestContext));
        var session = requestContext.HttpContext.Session;
        // Session is null when the request carries no session state, and then no session
        // registrations are made.
        if (session != null)
        {
            builder = builder.WithConfiguration(b => sessionModule.Configure(b, session));
        }
        return builder;
    }

    public static IViewScopeBuilderContext WithUser(this IViewScopeBuilderContext builder, User user)
    {
        // A null user leaves UserModule out, so nothing in the scope can resolve the user through
        // it.
        if (user != null)
        {
            builder = builder.WithModule(new UserModule(user));
        }
        return builder;
    }

    public static IViewScopeBuilderContext WithOrganization(this IViewScopeBuilderContext builder, Organization organization)
    {
        // Unlike WithUser, there is no null check: the organization goes straight to
        // OrganizationModule.ForOrganization.
        return builder.WithModule(OrganizationModule.ForOrganization(organization));
    }
}
