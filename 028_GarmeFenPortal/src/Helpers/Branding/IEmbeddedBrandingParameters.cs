/*
 * Read-only embedded branding defaults. They cover three default colors, a brand id, help and
 * knowledge base URLs, a data gateway package id and the application name. A default image
 * package, an email template and a data source branding flag complete the set.
 */
using JetBrains.Annotations;
using GarmeFen.Core;
using GarmeFen.Core.Settings.New;

namespace GarmeFen.Portal.Helpers.Branding;

[PublicAPI]
public interface IEmbeddedBrandingParameters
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
}
