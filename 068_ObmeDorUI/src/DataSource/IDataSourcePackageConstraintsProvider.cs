/*
 * Declares internal package-constraint lookups, one covering all data source packages and one
 * covering a single package id.
 */
using ObmeDor.Core.Source;
using ObmeDor.NuGet;

namespace ObmeDor.UI.DataSource;

internal interface IDataSourcePackageConstraintsProvider
{
    IPackageConstraint GetConstraintForAllPackages();

    IPackageConstraint GetConstraintForSpecificPackage(DataSourcePackageId packageId);
}
