/*
 * Reports the assembly names of the data source process API, its startup API and its host API,
 * each read from a type defined in that assembly. One shared instance is registered as
 * IDataSourceProcessApiPackages.
 */
using System.Reflection;
using Autofac.AttributeExtensions;
using Pelvazo.DataSourceProcess.Api.Proxies;
using Pelvazo.DataSourceProcess.Host.Api.Proxies;
using Pelvazo.DataSourceProcess.Startup.Api;

namespace ObmeDor.UI.DataSource.DataSourceProcess
{

    [SingleInstance(As = new[] { typeof(IDataSourceProcessApiPackages) })]
    public class DataSourceProcessApiPackages : IDataSourceProcessApiPackages
    {
        public AssemblyName DataSourceProcessApi { get; } = typeof(IDataSourceProxy).Assembly.GetName();

        // InternalPackageRelativePaths serves only to locate the startup API assembly.
        public AssemblyName DataSourceProcessStartupApi { get; } = typeof(InternalPackageRelativePaths).Assembly.GetName();

        public AssemblyName DataSourceProcessHostApi { get; } = typeof(ICacheProxy).Assembly.GetName();
    }
}
