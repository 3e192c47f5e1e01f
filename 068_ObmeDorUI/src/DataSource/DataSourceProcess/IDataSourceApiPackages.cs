/*
 * Exposes the assembly names of the custom UI API and metadata API packages.
 */
using System.Reflection;

namespace ObmeDor.UI.DataSource.DataSourceProcess;

public interface IDataSourceApiPackages
{
    AssemblyName CustomUIApi { get; }
    AssemblyName MetadataApi { get; }
}
