/*
 * Registers one shared instance that names the Sage 300 data source package. It also gives the
 * assembly holding ISage300OptionalFieldsProxy as the client API assembly, and no host API
 * assembly.
 */
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.Sage300.Api;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.Sage300.Smart;

[SingleInstance(As = new[] { typeof(ISmartDataSourceApiAssemblyProvider) })]
public class Sage300Packages : ISmartDataSourceApiAssemblyProvider
{
    public const string Sage300 = "Pelvazo.DataSource.Sage300";
    public static readonly DataSourcePackageId Sage300PackageId = new(Sage300);

    public System.Reflection.AssemblyName ClientApiAssembly { get; } = typeof(ISage300OptionalFieldsProxy).Assembly.GetName();

    public DataSourcePackageId[] DataSourcePackages => [Sage300PackageId];

    public System.Reflection.AssemblyName HostApiAssembly => null;
}
