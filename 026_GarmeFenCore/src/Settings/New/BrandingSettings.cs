/*
 * Stores branding options as one JSON value in the system store, mapped onto
 * JsonBrandingParameters. No default is overridden, so the default comes from JsonSetting.
 */
namespace GarmeFen.Core.Settings.New;

[SingleInstance]
public class BrandingParameters : JsonSetting<ISystemSettingsStore, JsonBrandingParameters>
{
    public BrandingParameters(ISystemSettingsStore store) : base(store) { }

    public override string Key => "BrandingParameters";
}

/// <summary>
/// Shape of the stored JSON. Every member is nullable, so any option can be left unset and callers
/// must handle null for each one.
/// </summary>
public class JsonBrandingParameters
{
    public string? DefaultDarkBrandColor { get; set; }
    public string? DefaultLightHighlightColor { get; set; }
    public string? DefaultDarkHighlightColor { get; set; }
    public string? BrandId { get; set; }
    public string? HelpBaseUrl { get; set; }
    public string? KnowledgeBaseUrl { get; set; }
    public string? DataGatewayPackageId { get; set; }
    public string? ApplicationName { get; set; }
    public DefaultImagePackage? DefaultImagePackage { get; set; }
    public EmailTemplate? EmailTemplate { get; set; }
    /// <summary>
    /// Because this bool is nullable, unset stays distinct from an explicit false.
    /// </summary>
    public bool? UsePelvazoBrandedDataSources { get; set; }
    public string? ColorScheme { get; set; }
}
