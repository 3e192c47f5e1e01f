/*
 * Supplies the NuGet repositories used for package management. The primary repository's address
 * comes from an explicit feed setting or, failing that, from the configured feed mode. The hot fix
 * repository uses the hot fix feed URL. A core switch can redirect the primary repository to a
 * fixed local folder. Both properties build a new repository each time they are read.
 */
using System;
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;
using ObmeDor.NuGet.PackageManagement;
using GarmeFen.Core;
using Pelvazo.Text;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance(As = new[] { typeof(INuGetFeeds) })]
    public class NuGetFeeds : INuGetFeeds
    {
        private NuGetFeedSetting _nugetFeed;
        private NuGetFeedModeSetting _nugetFeedMode;
        private PackagesFeedUrl _productionFeedUrl;
        private TestingPackagesFeedUrl _testingFeedUrl;
        private HotFixPackagesFeedUrl _hotFixFeedUrl;

        public NuGetFeeds(NuGetFeedSetting nugetFeed, NuGetFeedModeSetting nugetFeedMode, PackagesFeedUrl productionFeedUrl, TestingPackagesFeedUrl testingFeedUrl, HotFixPackagesFeedUrl hotFixPackagesFeedUrl)
        {
            _nugetFeed = nugetFeed;
            _nugetFeedMode = nugetFeedMode;
            _productionFeedUrl = productionFeedUrl;
            _testingFeedUrl = testingFeedUrl;
            _hotFixFeedUrl = hotFixPackagesFeedUrl;
        }

        // The local feed switch is checked before any setting, so when it is on, the feed setting
        // and the mode are ignored.
        public INuGetRepository Repository => NuGetRepository.For(CoreSwitch.LocalNugetFeed.Enabled ? new Uri("C:\\temp\\Dev-Feed") : new Uri(PrimaryFeed));

        public INuGetRepository HotFixRepository =>
            NuGetRepository.For(new Uri(_hotFixFeedUrl.Value));

        // An empty NuGetFeedUrl value is turned into null so that the mode decides. Any non-empty
        // value overrides the mode entirely.
        private string PrimaryFeed => _nugetFeed.Value.NullIfEmpty() ?? FeedFromMode();

        private string FeedFromMode()
        {
            string feed;
            NugetFeedMode mode = _nugetFeedMode.Value;
            switch (mode)
            {
                case NugetFeedMode.Development:
                    feed = "https://packages.example/F/development/auth/YOUR_FEED_KEY/api/v2";
                    break;
                case NugetFeedMode.Staging:
                    feed = _testingFeedUrl.Value;
                    break;
                case NugetFeedMode.Production:
                    feed = _productionFeedUrl.Value;
                    break;
                default:
                    // Any mode other than the three handled values throws
                    // ArgumentOutOfRangeException when the primary feed is requested.
                    throw new ArgumentOutOfRangeException("nugetFeedMode", _nugetFeedMode.Value.ToString());
            }
            return feed;
        }
    }
    
    [SingleInstance]
    public class NuGetFeedSetting : StringSetting<IWebConfigSettingsStore>
    {
        public NuGetFeedSetting(IWebConfigSettingsStore store) 
            : base(store)
        {
        }

        /// <summary>
        /// The explicit feed address is read from the web config store under this key.
        /// </summary>
        public override string Key => "NuGetFeedUrl";
    }
}
