using System.Web.Http.Routing;
using Pelvazo.Text;

namespace Pelvazo.Web.Core.Api;

/// <summary>
/// Provides a centralized definition of resource-centric ASP.NET Pelvazo web API routes.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class PelvazoApiRouteAttribute: PelvazoApiRouteBaseAttribute
{
    /// <summary>
    /// The path is appended after the controller prefix and a slash, so a leading slash here would
    /// produce a doubled slash. For example, prefix "reports" with path "{id}" gives
    /// "reports/{id}".
    /// </summary>
    readonly string _path;

    /// <summary>
    /// Initializes the <see cref="PelvazoApiRouteAttribute"/> class with the specified route <paramref name="path"/>.
    /// </summary>
    /// <param name="path">Route path for the specified route.</param>
    public PelvazoApiRouteAttribute(string path) => _path = path;

    /// <summary>
    /// Gets the template for the route, using the given context.
    /// </summary>
    /// <param name="context">Route context</param>
    /// <returns>Path string</returns>
    protected override string Template(DirectRouteFactoryContext context) => RoutePrefix(context) + "/" + _path;
}
