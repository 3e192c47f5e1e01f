/*
 * Exposes the assembly names of the data source process API, startup API and host API packages.
 */
using System.Reflection;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourceProcessApiPackages
{
    AssemblyName DataSourceProcessApi { get; }
    AssemblyName DataSourceProcessStartupApi { get; }
    AssemblyName DataSourceProcessHostApi { get; }
}
