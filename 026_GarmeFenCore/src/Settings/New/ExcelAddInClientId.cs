using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Application (client) id of the Live Excel add-in, the audience its tokens carry. Written
    /// from its users (028 ExcelClientValidation, MicrosoftTeamsUserAuthenticator). The one
    /// configured id stands for every ExcelMode.
    /// </summary>
    [SingleInstance]
    public class ExcelAddInClientId : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ExcelAddInClientId(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "ExcelAddInClientId";
        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => "Live Excel client id";
        public string Description => "Application id of the Live Excel add-in whose tokens are accepted.";

        public override bool IsDebugSetting => true;

        public string ClientIdForMode(ExcelMode mode) => Value;
    }
}
