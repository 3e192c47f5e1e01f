/*
 * Declares an integer system setting, registered as a single instance and kept in the system
 * settings store, for the number of rows sampled when previewing a data source. It has a default
 * of 10000 and bounds of 1 to 1000000. It is not a debug setting, and its category, caption and
 * description texts let it be listed as a visible setting.
 */
using Autofac.AttributeExtensions;
using GarmeFen.Core.Settings;
using GarmeFen.Core.Settings.New;
using ObmeDor.UI.Localization;
using Pelvazo.Primitives;

namespace ObmeDor.UI.Models.Preview
{
    [SingleInstance]
    public class PreviewDataSourceSampleSize : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public const int Default = 10000;

        public PreviewDataSourceSampleSize(ISystemSettingsStore store) : base(store) { }
        public override string Key => "PreviewDataSourceSampleSize";
        protected override int DefaultValue => Default;
        public override bool IsDebugSetting => false;
        public override int Minimum => 1;
        public override int Maximum => 1000000;

        public string Category => CoreSettingsText.cPerformance;
        public string Caption => DataModellingSettingsText.PreviewDataSourceSampleSizeCaption;
        public string Description => DataModellingSettingsText.PreviewDataSourceSampleSizeDescription;
    }
}
