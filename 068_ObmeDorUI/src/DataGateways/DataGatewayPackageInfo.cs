/*
 * Supplies the package identities used when looking for data gateway packages: a fixed gateway
 * package id, an installer id taken from the branding parameters, and API packages pinned to the
 * name and version of the assemblies this application is built against. The pinned names and
 * versions are read once per type from those assemblies, so they change only when the referenced
 * assemblies do.
 */
using Autofac.AttributeExtensions;
using NuGet;
using PackageName = NuGet.PackageName;
using System;
using System.Reflection;
using GarmeFen.Core;
using Pelvazo.DataGateway.Api;
using Pelvazo.DataGateway.Setup.Customization;
using Pelvazo.DataGateway.Setup;

namespace ObmeDor.UI.DataGateways
{
    [SingleInstance(As = new[] { typeof(IDataGatewayPackageInfo) })]
    public class DataGatewayPackageInfo : IDataGatewayPackageInfo
    {
        public DataGatewayPackageInfo(IBrandingParameters brandingParameters)
        {
            this.brandingParameters = brandingParameters;
        }
        public string DataGatewayPackageId => "Pelvazo.DataGateway";

        public IPackageName PinnedApiPackage =>
            new PackageName(GatewayApiAssembly.Name, new SemanticVersion(GatewayApiAssembly.Version));

        public SemanticVersion EarliestSupportedApiVersion => SemanticVersion.Parse("8.0.200");

        public IPackageName PinnedInstallerCustomizationApiPackage =>
            new PackageName(InstallerCustomizationApiAssembly.Name,
                new SemanticVersion(InstallerCustomizationApiAssembly.Version));

        // Unlike DataGatewayPackageId, this id comes from branding, so the installer and the
        // gateway can be different packages.
        public string InstallerPackageId => brandingParameters.DataGatewayPackageId;

        static readonly AssemblyName GatewayApiAssembly = typeof(IDataSourceProcessManager).Assembly.GetName();

        static readonly AssemblyName InstallerCustomizationApiAssembly =
            typeof(DataGatewayInstallerConfiguration).Assembly.GetName();

        private readonly IBrandingParameters brandingParameters;
    }
}
