/*
 * Contract for the client, startup and host API dependency constraints placed on data source
 * process packages.
 */
using ObmeDor.NuGet.Search;

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    public interface IDataSourceProcessPackageConstraints
    {
        IPackageConstraint ClientApiPackageConstraint { get; }
        IPackageConstraint StartupApiPackageConstraint { get; }
        IPackageConstraint HostApiPackageConstraint { get; }
    }
}
