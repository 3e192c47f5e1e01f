#nullable enable

namespace Pelvazo.Web.Core.Routing;

/// <summary>
/// Declares an MVC route for an action (or, on a controller, "Controller/{action}" for each of its
/// actions), collected by <see cref="AttributedRouteCollector"/>. Written from the uses in the portal,
/// the modeller and the financial dimensions controllers. The path: null maps "Controller/Action"; a
/// path starting with "/" follows the controller name ("/Blob/{*resourcePath}" gives
/// "Download/Blob/{*resourcePath}", "/" gives "Download"); any other path is taken from the site root
/// ("" is the root itself). Each flag becomes the route data token of the same name
/// (<see cref="Pelvazo.Web.Core.Api.RouteTokens"/>).
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
public class PelvazoRouteAttribute : Attribute
{
    public PelvazoRouteAttribute(string? path = null)
    {
        Path = path;
    }

    public string? Path { get; }

    /// <summary>The route's name; without it the route is named after its controller and action.</summary>
    public string? RouteName { get; set; }

    /// <summary>Mapped under "{organization}/" as well, the bare path redirecting to it.</summary>
    public bool OrganizationRoute { get; set; }

    public bool AllowViewer { get; set; }
    public bool AllowAnonymous { get; set; }
    public bool BypassIdentityValidation { get; set; }
    public bool AllowPreStartup { get; set; }
    public bool EntryPath { get; set; }
    public bool CanBeEmbedded { get; set; }
    public bool NoAntiForgery { get; set; }
    public bool AllowApiUser { get; set; }
    public bool SingleOrganization { get; set; }
    public bool NewUserSetup { get; set; }
    public bool LowLogLevel { get; set; }
    public bool MicrosoftAppAuth { get; set; }
}
