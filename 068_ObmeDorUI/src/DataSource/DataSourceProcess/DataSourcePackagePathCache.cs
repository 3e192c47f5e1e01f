/*
 * Provides the one shared package-path cache used by CachingDataSourcePackageProvider. All of its
 * behaviour comes from PackagesCacheBase, built from the cache provider and the NuGet feed mode
 * setting.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using global::NuGet;
    using Autofac.AttributeExtensions;
    using Pelvazo.Caching;
    using ObmeDor.UI.NuGet;

    [SingleInstance]
    public class DataSourcePackagePathCache : PackagesCacheBase<PackagePath>
    {
        public DataSourcePackagePathCache(ICacheProvider cache, NuGetFeedModeSetting feedSetting) : base(cache, feedSetting)
        {
        }
    }
}
