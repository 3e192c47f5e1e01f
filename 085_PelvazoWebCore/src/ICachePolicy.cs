/*
 * Sets a response's ETag, its System.Web cacheability and its maximum age.
 */
namespace Pelvazo.Web.Core
{
    public interface ICachePolicy
    {
        void SetETag(string etag);
        void SetCacheability(System.Web.HttpCacheability cacheability);
        void SetMaxAge(System.TimeSpan timespan);
    }
}
