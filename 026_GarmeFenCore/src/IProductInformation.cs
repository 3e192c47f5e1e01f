using System;

namespace GarmeFen.Core;

/// <summary>
/// The product's name, versions and build facts (ProductInformation reads them from the assembly).
/// </summary>
public interface IProductInformation
{
    string ProductName { get; }
    string BuildVersion { get; }
    Version BuildVersionNumber { get; }
    string MarketingVersion { get; }
    Version NormalizedMarketingVersionNumber { get; }
    DateTime ProductBuildTime { get; }
    int DatabaseVersion { get; }
    int LicenseVersion { get; }
    int SettingsVersion { get; }
    string ProgramDataSubdirectory { get; }
    Version MinimumSupportedVersion { get; }
    string CommitHash { get; }
    Guid DefaultLicenseKey { get; }
}
