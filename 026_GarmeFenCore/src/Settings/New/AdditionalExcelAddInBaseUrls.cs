/*
 * Declares a debug-only system setting that holds a string list under the key
 * AdditionalExcelAddInBaseUrls and appears in the Miscellaneous category. Parsing and storage come
 * from the StringListSetting base over the system settings store.
 */
using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    [SingleInstance]
    public class AdditionalExcelAddInBaseUrls : StringListSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public AdditionalExcelAddInBaseUrls(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "AdditionalExcelAddInBaseUrls";
        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => "Live Excel additional URLs";
        public string Description => "Comma-separated list of additional Pelvazo Live hosting URLs that are allowed to connect. This setting is used for testing purposes only.";

        public override bool IsDebugSetting => true;
    }
}
