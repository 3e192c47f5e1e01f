/*
 * Declares a single-instance integer system setting for a source read rate in kilobytes per
 * second. It is kept in the system settings store and listed under data modelling.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using ObmeDor.UI.Localization;
    using GarmeFen.Core.Settings.New;

    [SingleInstance]
    public class SourceReadKilobytesPerSecond : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SourceReadKilobytesPerSecond(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "SourceReadKilobytesPerSecond";

        public string Category => DataModellingSettingsText.DataModelling;
        public string Caption => DataModellingSettingsText.DataSourceReadSizeRateLimitCaption;
        public string Description => DataModellingSettingsText.DataSourceReadSizeRateLimitDescription;

        public override bool IsDebugSetting => true;
        /// <summary>
        /// Besides being a debug setting, it is hidden in cloud, unlike the compression settings
        /// beside it.
        /// </summary>
        public override bool HideInCloud => true;

        /// <summary>
        /// The declared range is 0 to 2,097,151. The default of 0 sits at the minimum.
        /// </summary>
        public override int Minimum => 0;
        public override int Maximum => 2097151;

        protected override int DefaultValue => 0;
    }
}
