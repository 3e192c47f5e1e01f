using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Base URL of the API service (licence service, Teams/Microsoft app sign-in audiences, OAuth
    /// redirects), ending in a slash. Written from its users (028 TeamsAppController, the Teams and
    /// Microsoft-app authenticators, LicenseManagement; 068 ApiServiceEndPoints). The per-mode
    /// service hosts aren't in the tree: the one configured URL stands for every ApiServiceMode.
    /// </summary>
    [SingleInstance]
    public class ApiServiceBaseUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public ApiServiceBaseUrl(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "ApiServiceBaseUrl";
        public string Category => CoreSettingsText.cApiService;
        public string Caption => "API service URL";
        public string Description => "Base URL of the API service, ending in a slash.";

        public override bool IsDebugSetting => true;

        public string BaseUrlForMode(ApiServiceModeType mode) => Value;
    }
}
