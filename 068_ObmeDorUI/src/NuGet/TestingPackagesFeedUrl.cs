using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.NuGet
{
    /// <summary>
    /// The feed of data-source packages under test (the Staging feed mode). Read from the site's configuration beside NuGetFeedUrl; the default
    /// names the package host's testing feed.
    /// </summary>
    [SingleInstance]
    public class TestingPackagesFeedUrl : StringSetting<IWebConfigSettingsStore>
    {
        public TestingPackagesFeedUrl(IWebConfigSettingsStore store)
            : base(store)
        {
        }

        public override string Key => "TestingPackagesFeedUrl";

        protected override string DefaultValue => "https://packages.example/F/testing/api/v2";
    }
}
