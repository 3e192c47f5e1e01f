namespace GarmeFen.Core.Settings.New
{
    /// <summary>Which Excel add-in build the portal offers (LiveExcelModeSetting).</summary>
    public enum ExcelMode
    {
        Production,
        Live,
        Test,
        Dev
    }

    /// <summary>Which API service the portal talks to (ApiServiceMode).</summary>
    public enum ApiServiceModeType
    {
        Production,
        Cloud,
        Private,
        Local
    }

    /// <summary>Licence type shown in place of the real one (LicenseTypeOverrideSetting); None keeps the real one.</summary>
    public enum LicenseTypeOverride
    {
        None,
        FreeTrial,
        BasicPlan
    }

    /// <summary>Which built-in logos and images the branding uses.</summary>
    public enum DefaultImagePackage
    {
        Pelvazo,
        Sage
    }

    /// <summary>
    /// Whether the portal runs hosted in the cloud (IsInCloudStaticSetting).
    /// </summary>
    public interface IIsInCloudSetting
    {
        bool Value { get; }
    }

    /// <summary>The read-only store over the web.config appSettings.</summary>
    public interface IWebConfigSettingsStore : ISettingsStore
    {
    }
}
