using System.Web.Mvc;
using System.Web.UI;

namespace Pelvazo.Web.Core
{
    /// <summary>
    /// Output caching that never expires, for content whose URL changes whenever the content does
    /// (a hash or version in the query). Entries vary by the named parameters ("*" for all, none:
    /// one entry). Written from its users (028 controllers); the counterpart of NoCacheAttribute.
    /// </summary>
    public sealed class CacheForeverAttribute : OutputCacheAttribute
    {
        public CacheForeverAttribute(params string[] varyByParams)
        {
            Duration = 365 * 24 * 60 * 60; // a year: the longest max-age HTTP caches honour
            Location = OutputCacheLocation.Any;
            VaryByParam = varyByParams.Length == 0 ? "none" : string.Join(";", varyByParams);
        }
    }
}
