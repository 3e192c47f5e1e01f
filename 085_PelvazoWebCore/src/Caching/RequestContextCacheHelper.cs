using System;
using Autofac.AttributeExtensions;
using Pelvazo.Caching;

namespace Pelvazo.Web.Core.Caching
{
    /// <summary>
    /// The request key is made once per request and kept in the request items; clearing the request cache removes
    /// that key from the shared cache, which drops every entry that depends on it.
    /// </summary>
    [SingleInstance(As = new[] { typeof(IRequestCacheHelper) })]
    public class RequestContextCacheHelper : IRequestCacheHelper
    {
        private const string RequestKeyItem = "RequestCacheKey";
        private readonly ICacheManager _cache;
        private readonly IRequestContext _requestContext;

        public RequestContextCacheHelper(ICacheManager cache, IRequestContext requestContext)
        {
            _cache = cache;
            _requestContext = requestContext;
        }

        public bool IsRequestAvailable => _requestContext.IsAvailable;

        public string RequestKey => _requestContext.GetOrAddItem(RequestKeyItem, () => "Request." + Guid.NewGuid().ToString("N"));

        public void ClearRequestCache()
        {
            if (_requestContext.IsAvailable && _requestContext.Items[RequestKeyItem] is string key)
                _cache.Remove(key);
        }
    }
}
