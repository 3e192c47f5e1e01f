/*
 * Defines an enum system setting for the Live Excel mode, stored by member name under the key
 * LiveExcelMode and listed under Miscellaneous as a debug setting.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class LiveExcelModeSetting : EnumSetting<ISystemSettingsStore, ExcelMode>, IVisibleSystemSetting
    {
        public LiveExcelModeSetting(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "LiveExcelMode";
        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => CoreSettingsText.LiveExcelModeCaption;
        public string Description => CoreSettingsText.LiveExcelModeDescription;

        public override bool IsDebugSetting => true;

        /// <summary>
        /// An unset key reads as ExcelMode.Production.
        /// </summary>
        protected override ExcelMode DefaultValue => ExcelMode.Production;
    }
}
