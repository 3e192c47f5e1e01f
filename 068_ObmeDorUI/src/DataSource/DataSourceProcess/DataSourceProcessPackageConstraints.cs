/*
 * Supplies the package constraints for data source process packages, each requiring a dependency
 * on one of the API packages from IDataSourceProcessApiPackages, within a version range derived
 * from that package's own version. The class is registered as a single instance, but every
 * property read builds a new constraint object.
 */
using Autofac.AttributeExtensions;
using NuGet;
using ObmeDor.NuGet;
using ObmeDor.NuGet.Search;
using IPackageConstraint = ObmeDor.NuGet.Search.IPackageConstraint;

namespace ObmeDor.UI.DataSource.DataSourceProcess
{
    [SingleInstance(As = new[] { typeof(IDataSourceProcessPackageConstraints) })]
    internal class DataSourceProcessPackageConstraints (IDataSourceProcessApiPackages dataSourceProcessApiPackages)
        : IDataSourceProcessPackageConstraints
    {
        public IPackageConstraint ClientApiPackageConstraint =>
            new HasDependencyConstraint(
                dataSourceProcessApiPackages.DataSourceProcessApi.Name,
                new SemanticVersion(dataSourceProcessApiPackages.DataSourceProcessApi.Version).AsRangeFromMinorToNextMajor()
            );

        public IPackageConstraint StartupApiPackageConstraint =>
            new HasDependencyConstraint(
                dataSourceProcessApiPackages.DataSourceProcessStartupApi.Name,
                new SemanticVersion(dataSourceProcessApiPackages.DataSourceProcessStartupApi.Version).AsRangeFromMinorToNextMajor()
            );

        // Unlike the client and startup constraints, the host constraint derives its range with
        // AsRangeFromMajorToMinor.
        public IPackageConstraint HostApiPackageConstraint =>
            new HasDependencyConstraint(
                dataSourceProcessApiPackages.DataSourceProcessHostApi.Name,
                new SemanticVersion(dataSourceProcessApiPackages.DataSourceProcessHostApi.Version).AsRangeFromMajorToMinor()
            );
    }
}
