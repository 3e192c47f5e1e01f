using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.NuGet
{
    /// <summary>
    /// The feed of hot-fix packages, searched beside the primary feed. Read from the site's configuration beside NuGetFeedUrl; the default
    /// names the package host's hotfix feed.
    /// </summary>
    [SingleInstance]
    public class HotFixPackagesFeedUrl : StringSetting<IWebConfigSettingsStore>
    {
        public HotFixPackagesFeedUrl(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "HotFixPackagesFeedUrl";

        protected override string DefaultValue => "https://packages.example/F/hotfix/api/v2";
    }
}
