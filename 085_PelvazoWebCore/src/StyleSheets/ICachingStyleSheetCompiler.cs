/*
 * Declares compiling style sheets to CSS with caching; the cache expiry type defaults to WaveApp.
 */
using System.Collections.Generic;
using Pelvazo.Caching;

namespace Pelvazo.Web.Core.StyleSheets
{
    public interface ICachingStyleSheetCompiler
    {
        string CachedOrCompileToCss(IEnumerable<IStyleSheet> styleSheets, CacheExpireType cacheExpireType = CacheExpireType.WaveApp);
    }
}
