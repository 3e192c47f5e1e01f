/*
 * A single-instance metadata model cache built on PackagesCacheBase, which receives the cache
 * provider and the feed mode setting.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using Pelvazo.DataSource.Api.Metadata.Model;
using ObmeDor.UI.NuGet;

namespace ObmeDor.UI.DataSourceMetadata
{
    [SingleInstance]
    public class DataSourceMetadataCache : PackagesCacheBase<IDataSourceMetadataModel>
    {
        public DataSourceMetadataCache(ICacheProvider cache, NuGetFeedModeSetting feedSetting) : base(cache, feedSetting) { }
    }
}
