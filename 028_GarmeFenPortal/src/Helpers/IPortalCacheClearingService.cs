/*
 * Clears one portal cache area, and also observes database configuration.
 */
using GarmeFen.Core;

namespace GarmeFen.Portal.Helpers
{
    public interface IPortalCacheClearingService : IDatabaseConfiguredObserver
    {
        void Clear(CacheArea area);
    }
}
