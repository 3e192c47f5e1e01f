using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.NuGet
{
    /// <summary>
    /// The live feed of data-source packages (the Production feed mode). Read from the site's configuration beside NuGetFeedUrl; the default
    /// names the package host's production feed.
    /// </summary>
    [SingleInstance]
    public class PackagesFeedUrl : StringSetting<IWebConfigSettingsStore>
    {
        public PackagesFeedUrl(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "PackagesFeedUrl";

        protected override string DefaultValue => "https://packages.example/F/production/api/v2";
    }
}
