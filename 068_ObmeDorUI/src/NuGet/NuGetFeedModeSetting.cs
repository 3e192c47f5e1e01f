/*
 * Exposes the NuGet feed mode as a system setting that is registered as a single instance and
 * marked as a debug setting. It is stored under the key "NuGetFeed", takes its category, caption
 * and description from the core settings texts, and defaults to Production.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings.New;

namespace ObmeDor.UI.NuGet
{
    [SingleInstance]
    public class NuGetFeedModeSetting : EnumSetting<ISystemSettingsStore, NugetFeedMode>, IVisibleSystemSetting
    {
        public override bool IsDebugSetting { get; } = true;

        public NuGetFeedModeSetting(ISystemSettingsStore store) : base(store)
        {
        }
        public override string Key => "NuGetFeed";

        public string Category => GarmeFen.Core.Settings.CoreSettingsText.cNuGetFeeds;

        public string Caption => GarmeFen.Core.Settings.CoreSettingsText.pNuGetFeedMode;

        public string Description => GarmeFen.Core.Settings.CoreSettingsText.pNuGetFeedMode_Desc;
        protected override NugetFeedMode DefaultValue => NugetFeedMode.Production;
    }
}
