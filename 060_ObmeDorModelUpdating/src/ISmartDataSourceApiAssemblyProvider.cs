/*
 * Exposes a set of data source package ids and two assembly names, one for a client API and one
 * for a host API.
 */
using System.Reflection;
using ObmeDor.Core.Source;

namespace ObmeDor.ModelUpdating
{
    public interface ISmartDataSourceApiAssemblyProvider
    {
        DataSourcePackageId[] DataSourcePackages { get; }
        AssemblyName ClientApiAssembly { get; }
        AssemblyName HostApiAssembly { get; }
    }
}
