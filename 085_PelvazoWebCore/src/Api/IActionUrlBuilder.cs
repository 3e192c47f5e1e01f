/*
 * Builds a URL string from an MVC action descriptor and exposes a cache key.
 */
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Api
{
    public interface IActionUrlBuilder
    {
        string CacheKey { get; }

        string Build(ActionDescriptor action);
    }
}
