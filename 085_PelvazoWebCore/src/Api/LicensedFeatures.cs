/*
 * Holds one required boolean per licensed feature and is tagged UsedInTypeScript. Each flag is
 * required, so every one must be set when an instance is created.
 */
#nullable enable

using Pelvazo.Attributes;

namespace Pelvazo.Web.Core.Api;

[UsedInTypeScript]
public class LicensedFeatures
{
    /// <summary>
    /// Because the flag is required, an object initializer that leaves it out fails to compile, so
    /// no flag is ever left at false by accident.
    /// </summary>
    public required bool Reporting { get; set; }

    public required bool Legacy { get; set; }

    public required bool PublicSharing { get; set; }

    public required bool IntercomSupportWidget { get; set; }

    public required bool ResourceHistory { get; set; }

    public required bool RestrictedResourceManagement { get; set; }

    public required bool Customization { get; set; }

    public required bool DeltaMaterialization { get; set; }

    public required bool OnDemandRefresh { get; set; }

    public required bool ConsumerOnDemandRefresh { get; set; }

    public required bool FreeTrial { get; set; }

    public required bool LiteSolutions { get; set; }

    public required bool CopilotChat { get; set; }
}
