/*
 * Declares a single-instance unsigned integer system setting that holds a batch size counted in
 * rows. It is kept in the system settings store under its key and is shown under the data
 * modelling category as a debug setting.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using ObmeDor.UI.Localization;
    using GarmeFen.Core.Settings.New;

    [SingleInstance]
    public class CompressionBatchSizeInRowsSetting : UnsignedIntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public CompressionBatchSizeInRowsSetting(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "CompressionBatchSizeInRows";

        public string Category => DataModellingSettingsText.DataModelling;
        public string Caption => DataModellingSettingsText.DataSourceBatchSizeCaption;
        public string Description => DataModellingSettingsText.DataSourceBatchSizeDescription;

        public override bool IsDebugSetting => true;

        /// <summary>
        /// The declared range is 1 to 1,000,000 rows, so zero is excluded. The default of 4000 sits
        /// well within it.
        /// </summary>
        public override uint Minimum => 1U;
        public override uint Maximum => 1000000U;

        protected override uint DefaultValue => 4000U;
    }
}
