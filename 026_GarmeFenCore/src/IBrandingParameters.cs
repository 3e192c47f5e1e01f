using GarmeFen.Core.Settings.New;

namespace GarmeFen.Core
{
    /// <summary>
    /// The branding the portal runs under: colours, brand id, help and knowledge-base links, the data gateway
    /// package, the application name, image package, e-mail template and whether branded data sources show.
    /// The portal's SettingBrandingParameters (028) gives the stored branding settings, falling back to the
    /// embedded ones; ColorScheme has no embedded fallback (null when unset).
    /// </summary>
    public interface IBrandingParameters
    {
        string DefaultDarkBrandColor { get; }
        string DefaultLightHighlightColor { get; }
        string DefaultDarkHighlightColor { get; }
        string BrandId { get; }
        string HelpBaseUrl { get; }
        string KnowledgeBaseUrl { get; }
        string DataGatewayPackageId { get; }
        string ApplicationName { get; }
        DefaultImagePackage DefaultImagePackage { get; }
        EmailTemplate EmailTemplate { get; }
        bool UsePelvazoBrandedDataSources { get; }
        string ColorScheme { get; }
    }
}
