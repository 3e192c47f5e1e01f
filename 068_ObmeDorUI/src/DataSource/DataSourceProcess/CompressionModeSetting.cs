/*
 * Declares a single-instance enum system setting that picks a BatchCompressionType. It is kept in
 * the system settings store and listed under data modelling as a debug setting.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using ObmeDor.UI.Localization;
    using Pelvazo.DataSourceProcess.Api.Dto;
    using GarmeFen.Core.Settings.New;

    [SingleInstance]
    public class CompressionModeSetting : EnumSetting<ISystemSettingsStore, BatchCompressionType>, IVisibleSystemSetting
    {
        public CompressionModeSetting(ISystemSettingsStore store) : base(store)
        {
        }

        /// <summary>
        /// The key string reads BatchCompressionType, not the class name. Any stored value sits
        /// under this exact string.
        /// </summary>
        public override string Key => "BatchCompressionType";

        public string Category => DataModellingSettingsText.DataModelling;
        public string Caption => DataModellingSettingsText.DataSourceCompressionTypeCaption;
        public string Description => DataModellingSettingsText.DataSourceCompressionTypeDescription;

        public override bool IsDebugSetting => true;

        /// <summary>
        /// Without a stored value, the setting yields the None member of the enum.
        /// </summary>
        protected override BatchCompressionType DefaultValue => BatchCompressionType.None;
    }
}
