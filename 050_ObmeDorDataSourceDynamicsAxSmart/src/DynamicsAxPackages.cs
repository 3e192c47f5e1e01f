/*
 * Tells the host which data source packages this plugin serves and which assembly carries the API
 * types shared with the client. It is registered with Autofac as one shared instance exposed only
 * as ISmartDataSourceApiAssemblyProvider, and the three package ids are built once from the string
 * constants so other code compares against the same values.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsAx.Api.Capabilities;
using Pelvazo.DataSource.DynamicsAx.Api.Dto;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;

namespace ObmeDor.DataSource.DynamicsAx.Smart;

[SingleInstance(As = new[] { typeof(ISmartDataSourceApiAssemblyProvider) })]
public class DynamicsAxPackages : ISmartDataSourceApiAssemblyProvider
{
    public const string Ax5 = "Pelvazo.DataSource.DynamicsAx5";
    public const string Ax6 = "Pelvazo.DataSource.DynamicsAx6";
    public const string Ax7 = "Pelvazo.DataSource.DynamicsAx7";

    public static readonly DataSourcePackageId DynamicsAx5PackageId = new(Ax5);
    public static readonly DataSourcePackageId DynamicsAx6PackageId = new(Ax6);
    public static readonly DataSourcePackageId DynamicsAx7PackageId = new(Ax7);

    // Builds a new array on every read, so a caller that changes it does not alter what later
    // callers get.
    public DataSourcePackageId[] DataSourcePackages => new[] { DynamicsAx5PackageId, DynamicsAx6PackageId, DynamicsAx7PackageId };

    public AssemblyName HostApiAssembly => null;

    /// <summary>
    /// Assembly of shared types between host ( .NET Framework 4.8 ) and client ( .NET 8/9/10+ )
    /// </summary>
    public AssemblyName ClientApiAssembly { get; } = typeof(ISourceConnectionInfoDetectorProxy).Assembly.GetName();
}
