/*
 * Contract for building URL strings from a content path, a controller action with optional route
 * values, or a named route; with nullable enabled, the content path and the route-value
 * dictionaries may be null.
 */
#nullable enable

using Pelvazo.Attributes;
using System.Collections.Generic;

namespace Pelvazo.Web.Core.Api
{
    public interface IAbsoluteUrlResolver
    {
        string Content(string? contentPath);

        string Action([AspMvcAction] string actionName, [AspMvcController] string controllerName);
        
        string Action([AspMvcAction] string actionName, [AspMvcController] string controllerName, object routeValues);
        
        string Action([AspMvcAction] string actionName, [AspMvcController] string controllerName, IReadOnlyDictionary<string, object>? routeValues);
        
        /// <summary>
        /// Route values default to null, so a named route can be resolved with no parameters.
        /// </summary>
        string RouteUrl(string routeName, IReadOnlyDictionary<string, object>? routeValues = null);       
    }
}
