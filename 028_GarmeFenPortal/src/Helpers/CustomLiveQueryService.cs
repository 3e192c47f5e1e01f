/*
 * Passes a Resource from one request to a later one through the shared cache. CreateUrlForQuery
 * stores the resource for five minutes under a key built from its Id. It then returns a "Design"
 * route URL for the current organization that carries that Id as a query parameter. A later
 * request uses IsQueryInRequest to detect the parameter, and GetQueryFromRequest to take the
 * resource back out of the cache, deleting the entry so that it is read only once. The service is
 * registered as a single instance behind its interface.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Autofac.AttributeExtensions;
using Serilog;
using GarmeFen.Core.Resources;
using GarmeFen.Core.Security;
using Pelvazo.Caching;
using Pelvazo.Web.Core.Api;

namespace GarmeFen.Portal.Helpers
{
    public interface ICustomLiveQueryService
    {
        string CreateUrlForQuery(Resource resource);
        bool IsQueryInRequest(HttpRequest request);
        Resource GetQueryFromRequest(HttpRequest request);
    }

    [SingleInstance(As = new[] { typeof(ICustomLiveQueryService) })]
    public class CustomLiveQueryService : ICustomLiveQueryService
    {
        public CustomLiveQueryService(ICacheProvider cache, IAbsoluteUrlResolver urlResolver,
            IOrganizationSource organizationSource, ILogger log)
        {
            this.cache = cache;
            this.urlResolver = urlResolver;
            this.organizationSource = organizationSource;
            this.log = log;
        }

        private ICacheProvider cache;
        private IAbsoluteUrlResolver urlResolver;
        private IOrganizationSource organizationSource;
        private ILogger log;
        private const string CustomLiveQueryParameter = "CustomLiveQuery";

        public string CreateUrlForQuery(Resource resource)
        {
            // Absolute expiry removes the entry five minutes after insertion even if it is read in
            // between, so the returned URL only works within that window.
            cache.Shared.Insert(CacheKey(resource.Id), resource, CacheDependencies.Resource, CacheExpireType.Absolute, TimeSpan.FromMinutes(5));
            return urlResolver.RouteUrl("Design", new Dictionary<string, object>
            {
                {"Organization", organizationSource.Organization.Name.DefaultCultureValue},
                {CustomLiveQueryParameter, resource.Id.ToString()}
            });
        }

        public bool IsQueryInRequest(HttpRequest request)
        {
            // Only checks that the parameter is present; a value that does not parse as a Guid
            // still returns true, and GetQueryFromRequest then returns null.
            return request.QueryString[CustomLiveQueryParameter] != null;
        }

        public Resource GetQueryFromRequest(HttpRequest request)
        {
            try
            {
                Guid resourceId;
                if (Guid.TryParse(request.QueryString[CustomLiveQueryParameter], out resourceId))
                {
                    var resource = cache.Shared[CacheKey(resourceId)] as Resource;
                    if (resource != null)
                    {
                        // The entry is removed on the first successful read, so opening the same
                        // URL again yields null.
                        cache.Shared.Remove(CacheKey(resourceId));
                        return resource;
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so the caller sees the same null as for a
                // missing, malformed or expired entry.
                log.Warning(e, "Error opening custom live query resource");
            }

            return null;
        }

        private static string CacheKey(Guid resourceId)
        {
            // The Guid is formatted in its default hyphenated form after the "CustomLiveQuery:"
            // prefix, giving the same key on insert, read and remove.
            return string.Format("CustomLiveQuery:{0}", resourceId);
        }
    }
}
