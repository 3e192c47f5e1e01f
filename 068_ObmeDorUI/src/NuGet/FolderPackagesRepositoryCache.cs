/*
 * Holds package lists in one shared cache, built from the generic packages cache base with the
 * injected cache provider and feed-mode setting.
 */
using System.Collections.Generic;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using Pelvazo.Caching;
using ObmeDor.NuGet.PackageManagement;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance]
    public class FolderPackagesRepositoryCache : PackagesCacheBase<IReadOnlyList<global::NuGet.IPackage>>
    {
        public FolderPackagesRepositoryCache(ICacheProvider cache, NuGetFeedModeSetting feedSetting) 
            : base(cache, feedSetting)
        {
        }
    }
}
