using Autofac.AttributeExtensions;

namespace GarmeFen.Core.Settings.New
{
    /// <summary>
    /// Base address of the Power BI REST API, ending in a slash; the connector's paths
    /// (myorg/groups...) are relative to it. Written from its user (PowerBIRestApiConnector).
    /// </summary>
    [SingleInstance]
    public class PowerBIApiBaseUrl : StringSetting<ISystemSettingsStore>, IVisibleSystemSetting
    {
        public PowerBIApiBaseUrl(ISystemSettingsStore store) : base(store)
        {
        }

        public override string Key => "PowerBIApiBaseUrl";
        public string Category => CoreSettingsText.cMiscellaneous;
        public string Caption => "Power BI API URL";
        public string Description => "Base URL of the Power BI REST API, ending in a slash.";

        public override bool IsDebugSetting => true;

        protected override string DefaultValue => "https://api.powerbi.com/v1.0/";
    }
}
