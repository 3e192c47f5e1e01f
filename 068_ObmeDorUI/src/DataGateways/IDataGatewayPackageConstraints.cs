/*
 * Declares how the supported API version range and two package constraints are obtained, all from
 * one IDataGatewayPackageInfo. That info names the gateway package and the installer package, the
 * pinned API and installer-customization packages, and the earliest supported API version.
 */
using NuGet;
using ObmeDor.NuGet;

namespace ObmeDor.UI.DataGateways;

public interface IDataGatewayPackageConstraints
{
    IVersionSpec GetSupportedApiVersionConstraint(IDataGatewayPackageInfo versionInfo);
    IPackageConstraint GetDataGatewayPackageConstraint(IDataGatewayPackageInfo versionInfo);
    IPackageConstraint GetDataGatewayInstallerConstraint(IDataGatewayPackageInfo versionInfo);
}

public interface IDataGatewayPackageInfo
{
    string DataGatewayPackageId { get; }
    IPackageName PinnedApiPackage { get; }
    SemanticVersion EarliestSupportedApiVersion { get; }
    string InstallerPackageId { get; }
    IPackageName PinnedInstallerCustomizationApiPackage { get; }
}
