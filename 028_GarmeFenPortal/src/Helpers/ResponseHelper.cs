/*
 * Marks a response as publicly cacheable with an expiry of DateTime.MaxValue, so clients and
 * proxies may keep it indefinitely.
 */
using System;
using System.Web;

namespace GarmeFen.Portal.Helpers
{
    public static class ResponseHelper
    {
        public static void CacheForever(this HttpResponse response)
        {
            response.Cache.SetCacheability(HttpCacheability.Public);
            response.Cache.SetExpires(DateTime.MaxValue);
        }
    }
}
