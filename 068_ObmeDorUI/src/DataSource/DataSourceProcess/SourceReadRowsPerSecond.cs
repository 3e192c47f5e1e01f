/*
 * Declares a single-instance integer system setting for a source read rate in rows. It is kept in
 * the system settings store and listed under data modelling.
 */
namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    using Autofac.AttributeExtensions;
    using ObmeDor.UI.Localization;
    using GarmeFen.Core.Settings.New;

    [SingleInstance]
    public class SourceReadRowsPerSecond : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public SourceReadRowsPerSecond(ISystemSettingsStore store) : base(store)
        {
        }

        /// <summary>
        /// The key includes PerThread, which the class name leaves out. The stored value sits under
        /// this key string.
        /// </summary>
        public override string Key => "SourceReadRowsPerThreadPerSecond";

        public string Category => DataModellingSettingsText.DataModelling;
        public string Caption => DataModellingSettingsText.DataSourceReadPerThreadPerSecondCaption;
        public string Description => DataModellingSettingsText.DataSourceReadPerThreadPerSecondDescription;

        public override bool IsDebugSetting => true;
        /// <summary>
        /// It is hidden in cloud as well as being a debug setting.
        /// </summary>
        public override bool HideInCloud => true;

        public override int Minimum => 0;
        /// <summary>
        /// The declared range is 0 to 10,000. The default of 0 sits at the minimum.
        /// </summary>
        public override int Maximum => 10000;

        protected override int DefaultValue => 0;
    }
}
