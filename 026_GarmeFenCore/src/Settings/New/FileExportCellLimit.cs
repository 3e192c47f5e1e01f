/*
 * Defines an integer cell limit for file export that defaults to 100000, sits in the Performance
 * category and is flagged as a debug setting.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class FileExportCellLimit : IntegerSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public FileExportCellLimit(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "FileExportCellLimit";

        /// <summary>
        /// Leaving Maximum at int.MaxValue makes Validate skip the range check and test only
        /// Minimum, which is int.MinValue by default.
        /// </summary>
        public override int Maximum => int.MaxValue;
        protected override int DefaultValue => 100000;
        public override bool IsDebugSetting => true;
        public string Category => CoreSettingsText.cPerformance;
        public string Caption => CoreSettingsText.FileExportCellLimit_Caption;
        public string Description => CoreSettingsText.FileExportCellLimit_Description;
    }
}
