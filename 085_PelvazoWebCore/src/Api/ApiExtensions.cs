/*
 * Derives a controller's short name from its type name by removing a trailing "ApiController"
 * suffix.
 */
using System.Text.RegularExpressions;
using System.Web.Http.Controllers;

namespace Pelvazo.Web.Core.Api
{
    public static class ApiExtensions
    {
        /// <summary>
        /// Anchored at the end, so "OrdersApiController" becomes "Orders" while "OrderController"
        /// stays unchanged.
        /// </summary>
        private static readonly Regex ControllerNameSuffix = new Regex("ApiController$", RegexOptions.Compiled);

        public static string ApiControllerName(this HttpControllerDescriptor descriptor)
        {
            return ControllerNameSuffix.Replace(descriptor.ControllerType.Name, string.Empty);
        }
    }
}
