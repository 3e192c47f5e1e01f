using System.Web.Http.Controllers;
using System.Web.Http.Routing;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Provides a base class for a centralized definition of resource-centric ASP.NET Pelvazo web API routes.
/// </summary>
public abstract class PelvazoApiRouteBaseAttribute: Attribute, IDirectRouteFactory
{
    /// <summary>
    /// Provides an abstract template method that derived classes must implement.
    /// </summary>
    /// <param name="context">Route context </param>
    /// <returns>Path string</returns>
    protected abstract string Template(DirectRouteFactoryContext context);

    /// <summary>
    /// Creates the <see cref="RouteEntry"/> for the attribute route using the specified context.
    /// </summary>
    /// <param name="context">Route context</param>
    /// <returns><see cref="RouteEntry"/></returns>
    public RouteEntry CreateRoute(DirectRouteFactoryContext context)
    {
        var builder = context.CreateBuilder(Template(context));

        // An unnamed route gets a fresh GUID per attribute instance, so routes without explicit
        // names still get distinct names.
        builder.Name = Name;
        builder.Order = 0;
        builder.DataTokens = GetRouteTokens(context);

        return builder.Build();
    }

    /// <summary>
    /// An explicit prefix on the controller's ApiClassAttribute wins. Otherwise the prefix is the
    /// controller's API name in camel case.
    /// </summary>
    protected static string RoutePrefix(DirectRouteFactoryContext context) => ControllerAttribute(context)?.Prefix ?? ApiExtensions.ApiControllerName(Controller(context)).ToCamelCase();

    protected virtual Dictionary<string, object> GetRouteTokens(DirectRouteFactoryContext context)
    {
        var controllerAttribute = ControllerAttribute(context);

        // Each access flag holds if either the route or the controller sets it, so a
        // controller-level flag widens every route it contains and cannot be turned off per route.
        // The API-user and single-organization tokens are always true.
        return new Dictionary<string, object>
        {
            ["allowAnonymous"] = AllowAnonymous || (controllerAttribute?.AllowAnonymous ?? false),
            ["bypassIdentityValidation"] = BypassIdentityValidation || (controllerAttribute?.BypassIdentityValidation ?? false),
            ["allowPreStartup"] = AllowPreStartup || (controllerAttribute?.AllowPreStartup ?? false),
            ["allowApiUser"] = true,
            ["singleOrganization"] = true
        };
    }

    /// <summary>
    /// SingleOrDefault throws if a controller carries more than one ApiClassAttribute.
    /// </summary>
    static ApiClassAttribute? ControllerAttribute(DirectRouteFactoryContext context) => Controller(context).GetCustomAttributes<ApiClassAttribute>().SingleOrDefault();

    /// <summary>
    /// Only the first action is inspected, so all actions sharing the route are taken to belong to
    /// one controller. A context with no actions throws here.
    /// </summary>
    static HttpControllerDescriptor Controller(DirectRouteFactoryContext context) => context.Actions.First().ControllerDescriptor;

    /// <summary>
    /// Gets or sets the optional specified name of the route.
    /// </summary>
    public string Name { get; set; } = Guid.NewGuid().ToString();
    
    /// <summary>
    /// Gets or sets the optional specified content type of the route.
    /// </summary>
    public string? ContentType { get; set; }

    /// <summary>
    /// Gets or sets the optional specified flag indicating whether the route allows anonymous users.
    /// </summary>
    public bool AllowAnonymous { get; set; }

    /// <summary>
    /// Gets or sets the optional specified flag indicating whether the route requires identity validation or not.
    /// </summary>
    /// <remarks>
    /// This is usually only applicable for authentication endpoints like log-in and password reset since these operations can be performed
    /// on unverified users or union authenticated accounts as opposed to normal single-organization user credentials.
    /// </remarks>
    public bool BypassIdentityValidation { get; set; }

    /// <summary>
    /// Gets or sets the optional specified flag indicating whether the route can be accessed by users in a pre-startup state.
    /// </summary>
    public bool AllowPreStartup { get; set; }
}
