/*
 * Base for thread-safe package caches grouped under the external services cache dependency.
 * Entries expire after eight hours when the feed mode is Production and after one hour for every
 * other mode.
 */
using System;
using GarmeFen.Core.Caching;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;

namespace ObmeDor.UI.NuGet
{
    public abstract class PackagesCacheBase<T> : ThreadSafeCache<T> where T : class
    {
        private NuGetFeedModeSetting _feedSetting;

        protected PackagesCacheBase(ICacheProvider cache, NuGetFeedModeSetting feedSetting) : base(cache)
        {
            _feedSetting = feedSetting;
        }

        protected override TimeSpan Timeout
        {
            get
            {
                if (_feedSetting.Value != NugetFeedMode.Production)
                {
                    return TimeSpan.FromHours(1.0);
                }
                return TimeSpan.FromHours(8.0);
            }
        }

        protected override PelvazoCacheDependency CacheDependency => CacheDependencies.ExternalServices;
    }
}
