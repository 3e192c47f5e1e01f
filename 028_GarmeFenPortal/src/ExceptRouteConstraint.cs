using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace GarmeFen.Portal
{
  /// <summary>
  /// routes.MapRoute(
  ///   name: "FolderBasedRoute",
  ///   url: "{username}/{action}/{controller}",
  ///   defaults: new { controller = "Home", action = "Display" },
  ///   constraints: new
  ///   {
  ///     username = new ExceptRouteConstraint("app")
  ///   });
  /// </summary>
  public class ExceptRouteConstraint : IRouteConstraint
  {
    private readonly HashSet<string> _exceptValues;

    public ExceptRouteConstraint(params string[] exceptValues)
    {
      // Matching is case-sensitive because the set uses the default string comparer.
      _exceptValues = exceptValues.ToHashSet();
    }

    /// <summary>
    /// Rejects the route when the parameter's value equals one of the excluded strings, so a
    /// following route can handle it.
    /// </summary>
    public bool Match(HttpContextBase httpContext, Route route, string parameterName, RouteValueDictionary values, RouteDirection routeDirection)
    {
      return _exceptValues.Contains(values[parameterName].ToString()) is false;
    }
  }

  public static class RouteExtensions
  {
    /// <summary>
    /// routes.IgnoreRoute("{*favicon}", new { favicon = @"(.*/)?favicon.ico(/.*)?" });
    /// is equivalent to:
    /// routes.IgnoreFileExtension("ico");
    /// </summary>
    /// <param name="routes"></param>
    /// <param name="fileExtension"></param>
    public static void IgnoreFileExtension(this RouteCollection routes, string fileExtension)
    {
      // The pattern matches any path containing ".ext", optionally followed by more segments; for
      // "ico", "a/favicon.ico" and "x.ico/y" are both ignored.
      routes.IgnoreRoute("{*fileExtension}", new {fileExtension = @".*\." + fileExtension + @"(/.*)?"});
    }

    /// <summary>
    /// Maps an URL that must not start with "/" (unlike RouteCollection.MapPageRoute) to a physical page.
    /// </summary>
    public static Route MapRelativeAndPhysicalPageRoute(this RouteCollection routes, string pageName, string routeUrl)
    {
      // The route URL doubles as the page path, so "reports/list.aspx" maps to
      // "~/reports/list.aspx".
      var physicalFile = "~/" + routeUrl;
      // Physical file access is not checked against URL authorization, because
      // checkPhysicalUrlAccess is false.
      return routes.MapPageRoute(pageName, routeUrl, physicalFile, false, DefaultParameters);
    }

    /// <summary>
    /// Maps a relative path with an appended pathInfo parameter must not start with "/" (unlike RouteCollection.MapPageRoute) to a physical page.
    /// </summary>
    public static Route MapRelativeAndPhysicalPageRoute(this RouteCollection routes, string relativePath)
    {
      var relativePathWithAppendedPathInfoParameter = relativePath + "/{*pathInfo}";
      var physicalFile = "~/" + relativePathWithAppendedPathInfoParameter;
      return routes.MapPageRoute(null, relativePathWithAppendedPathInfoParameter, physicalFile, false, DefaultParameters);
    }

    /// <summary>
    /// Maps a page alias route in the format "^pageAlias", which is commonly used 
    /// to direct search engines to the proper page, e.g. prevent duplicated page failures.
    /// </summary>
    public static Route MapPageAliasRoute(this RouteCollection routes, string alias, string relativePath)
    {
      // The alias is both the route name and its URL, so each alias can be registered only once.
      return routes.MapPageRoute(alias, alias, "~/" + relativePath, false, DefaultParameters);
    }

    /// <summary>
    /// Empty controller and action values keep MVC URL generation from matching these page routes;
    /// a new dictionary is returned each time so routes never share one.
    /// </summary>
    internal static RouteValueDictionary DefaultParameters => new() {{"controller", string.Empty}, {"action", string.Empty}};
  }
}
