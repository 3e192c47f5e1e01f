/*
 * Registers one instance that reports the single package id this plugin serves and the client API
 * assembly, taken from the assembly that defines CacheKeys. HostApiAssembly is null, so no host
 * API assembly is named.
 */
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.DataSource.DynamicsNav.Api;
using ObmeDor.ModelUpdating;
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsNav.Smart
{
    [SingleInstance(As = new[] { typeof(ISmartDataSourceApiAssemblyProvider) })]
	public class DynamicsNavPackages : ISmartDataSourceApiAssemblyProvider
	{
		public const string Nav = "Pelvazo.DataSource.DynamicsNav";
		public static readonly DataSourcePackageId NavPackageId = new DataSourcePackageId(Nav);

		public DataSourcePackageId[] DataSourcePackages => new[] { NavPackageId };

        public AssemblyName HostApiAssembly => null;
		public AssemblyName ClientApiAssembly { get; } = typeof(CacheKeys).Assembly.GetName();
    }
}
