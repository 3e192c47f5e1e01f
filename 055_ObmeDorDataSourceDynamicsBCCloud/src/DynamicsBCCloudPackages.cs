using System.Reflection;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using Pelvazo.DataSource.DynamicsBCCloud.Api;

namespace ObmeDor.DataSource.DynamicsBCCloud.Smart
{
    /// <summary>
    /// The Business Central Cloud data source package and its client API assembly (as NAV's
    /// DynamicsNavPackages). The package id is in no file of the tree; its value follows NAV's.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISmartDataSourceApiAssemblyProvider) })]
    public class DynamicsBCCloudPackages : ISmartDataSourceApiAssemblyProvider
    {
        public const string BcCloud = "Pelvazo.DataSource.DynamicsBCCloud";
        public static readonly DataSourcePackageId BcCloudPackageId = new DataSourcePackageId(BcCloud);

        public DataSourcePackageId[] DataSourcePackages => new[] { BcCloudPackageId };

        public AssemblyName HostApiAssembly => null;
        public AssemblyName ClientApiAssembly { get; } = typeof(DynamicsBcCloudSchema).Assembly.GetName();
    }
}
