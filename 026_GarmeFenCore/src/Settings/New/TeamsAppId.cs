using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Application (client) id of the Teams app: the audience the Teams and Microsoft-app sign-in
    /// tokens must carry. Written from its users (028 TeamsSsoUserValidator, the Teams and
    /// Microsoft-app authenticators).
    /// </summary>
    [SingleInstance]
    public class TeamsAppId : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public TeamsAppId(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "TeamsAppId";
        public string Category => CoreSettingsText.cApiService;
        public string Caption => "Teams app id";
        public string Description => "Application id of the Teams app whose sign-in tokens are accepted.";

        public override bool IsDebugSetting => true;
    }
}
