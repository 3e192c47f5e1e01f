using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Host and path (no scheme) the Live Excel add-in is served from: the allowed Excel origins
    /// and token audiences are built from it. Written from its users (028 ExcelClientValidation,
    /// MicrosoftTeamsUserAuthenticator), beside AdditionalExcelAddInBaseUrls. The per-mode hosts
    /// aren't in the tree: the one configured value stands for every ExcelMode.
    /// </summary>
    [SingleInstance]
    public class ExcelAddInBaseUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ExcelAddInBaseUrl(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "ExcelAddInBaseUrl";
        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => "Live Excel URL";
        public string Description => "Host and path (without https://) the Live Excel add-in is served from.";

        public override bool IsDebugSetting => true;

        public string BaseUrlForMode(ExcelMode mode) => Value;
    }
}
