using System.Collections.ObjectModel;
using System.Net.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Routing;

namespace Pelvazo.Web.Core.Api.ApiMethod;

/// <summary>
/// A documented public web API action: its route under the controller's prefix (as <see cref="PelvazoApiRouteAttribute"/>),
/// its HTTP method, the summary and description the API explorer shows, and the feature switch that hides it while
/// off (route data token "featureSwitch"). Written from its callers: 068's ResourceApiController (<c>[Get(path,
/// summary, FeatureSwitch = ...)]</c>) and the portal's Swagger filters, which read Summary, Description, ContentType
/// and the token.
/// </summary>
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public abstract class ApiMethodAttribute : PelvazoApiRouteBaseAttribute, IActionHttpMethodProvider
{
    readonly string _path;

    protected ApiMethodAttribute(HttpMethod method, string path, string summary)
    {
        _path = path;
        Summary = summary;
        HttpMethods = new Collection<HttpMethod> { method };
    }

    /// <summary>One line on what the action does.</summary>
    public string Summary { get; }

    /// <summary>The longer description, if any.</summary>
    public string? Description { get; set; }

    /// <summary>The feature switch the action depends on; null for none.</summary>
    public string? FeatureSwitch { get; set; }

    public Collection<HttpMethod> HttpMethods { get; }

    protected override string Template(DirectRouteFactoryContext context) => RoutePrefix(context) + "/" + _path;

    protected override Dictionary<string, object> GetRouteTokens(DirectRouteFactoryContext context)
    {
        var tokens = base.GetRouteTokens(context);
        if (FeatureSwitch != null)
            tokens["featureSwitch"] = FeatureSwitch;
        return tokens;
    }
}

/// <summary>A documented GET action (<see cref="ApiMethodAttribute"/>).</summary>
public class GetAttribute : ApiMethodAttribute
{
    public GetAttribute(string path, string summary) : base(HttpMethod.Get, path, summary)
    {
    }
}
