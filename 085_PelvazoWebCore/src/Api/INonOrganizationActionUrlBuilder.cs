/*
 * Builds a URL from an MVC action descriptor, beside a fixed cache key.
 */
using System.Web.Mvc;

namespace Pelvazo.Web.Core.Api
{
    public interface INonOrganizationActionUrlBuilder
    {
        string CacheKey { get; }

        string Build(ActionDescriptor action);
    }
}
