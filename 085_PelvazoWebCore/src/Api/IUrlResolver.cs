#nullable enable
using System.Collections.Generic;
using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Api 
{
    /// <summary>
    /// Builds application-relative URLs; the Content documentation lists the paths it rejects.
    /// </summary>
    public interface IUrlResolver
    {
        string Action([AspMvcAction] string actionName, [AspMvcController] string controllerName);

        string Action([AspMvcAction] string actionName, [AspMvcController] string controllerName, object routeValues);

        string Action([AspMvcAction] string actionName, [AspMvcController] string controllerName, IReadOnlyDictionary<string, object> routeValues);

        /// <summary>
        /// Converts the given virtual path into a path relative to the root of the application, so as to avoid
        ///  broken routes caused by relative pathing.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when the given path contains ".." at any point.</exception>
        /// <exception cref="System.ArgumentException">If the given path is completely blank or whitespace only</exception>
        string Content([PathReference] string contentPath);

        /// <summary>
        /// Unlike IAbsoluteUrlResolver, these route values are not marked nullable.
        /// </summary>
        string RouteUrl(string routeName, IReadOnlyDictionary<string, object> routeValues);
    }
}
