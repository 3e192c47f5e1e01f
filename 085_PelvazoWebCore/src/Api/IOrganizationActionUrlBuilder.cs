/*
 * Builds MVC action URLs for a given organization; the cache key also takes the organization.
 */
#nullable enable

using System.Web.Mvc;
using GarmeFen.Core.Security;

namespace Pelvazo.Web.Core.Api
{
    public interface IOrganizationActionUrlBuilder
    {
        string CacheKey(IOrganization organization);

        string Build(ActionDescriptor action, IOrganization organization);
    }
}
