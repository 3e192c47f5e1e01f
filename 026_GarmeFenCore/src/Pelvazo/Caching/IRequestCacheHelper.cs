namespace Pelvazo.Caching
{
    /// <summary>
    /// The per-request cache: entries inserted with <c>CacheDependencies.Request(RequestKey)</c> stay valid for
    /// one request and are dropped when the request ends (Global's Application_EndRequest clears it).
    /// </summary>
    public interface IRequestCacheHelper
    {
        bool IsRequestAvailable { get; }
        string RequestKey { get; }
        void ClearRequestCache();
    }

    /// <summary>The application's request-cache helper (set by Global once the container is built).</summary>
    public static class RequestCacheHelper
    {
        public static IRequestCacheHelper Instance { get; set; }

        public static void ClearRequestCache() => Instance?.ClearRequestCache();
    }
}
