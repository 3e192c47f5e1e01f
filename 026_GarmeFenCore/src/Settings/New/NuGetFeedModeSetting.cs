/*
 * Defines the system-wide NuGet feed mode setting, a single-instance enum setting over the system
 * settings store. Its value lives under the key "NuGetFeed" and falls back to Production when
 * nothing is stored. It is marked as a debug setting and takes its category, caption and
 * description from CoreSettingsText.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class NuGetFeedModeSetting : EnumSetting<ISystemSettingsStore, NugetFeedMode>, IVisibleSystemSetting
    {
        /// <summary>
        /// The initializer fixes the overridden flag at true for every instance; there is no
        /// setter.
        /// </summary>
        public override bool IsDebugSetting { get; } = true;

        public NuGetFeedModeSetting(ISystemSettingsStore store)
            : base(store)
        {
        }

        public override string Key
        {
            get { return "NuGetFeed"; }
        }

        public string Category
        {
            get { return CoreSettingsText.cNuGetFeeds; }
        }

        public string Caption
        {
            get { return CoreSettingsText.pNuGetFeedMode; }
        }

        public string Description
        {
            get { return CoreSettingsText.pNuGetFeedMode_Desc; }
        }

        /// <summary>
        /// Returned when the store holds no value for "NuGetFeed".
        /// </summary>
        protected override NugetFeedMode DefaultValue
        {
            get { return NugetFeedMode.Production; }
        }
    }
}
