/*
 * Declares a single-instance unsigned integer system setting that holds a batch size in megabytes.
 * It is read from and written to the system settings store under its key, and is shown under the
 * data modelling category.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using ObmeDor.UI.Localization;
    using GarmeFen.Core.Settings.New;

    [SingleInstance]
    public class CompressionBatchSizeInMegabytesSetting : UnsignedIntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public CompressionBatchSizeInMegabytesSetting(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "CompressionBatchSizeInMegabytes";
        public string Category => DataModellingSettingsText.DataModelling;
        public string Caption => DataModellingSettingsText.DataSourceBatchSizeInMegabytesCaption;
        public string Description => DataModellingSettingsText.DataSourceBatchSizeInMegabytesDescription;

        /// <summary>
        /// It is flagged as a debug setting, like its sibling settings.
        /// </summary>
        public override bool IsDebugSetting => true;

        /// <summary>
        /// The declared range is 1 to 1,000,000, so zero is excluded. The default of 50 lies inside
        /// it.
        /// </summary>
        public override uint Minimum => 1U;
        public override uint Maximum => 1000000U;

        protected override uint DefaultValue => 50U;
    }
}
