/*
 * Builds the package constraints that decide which packages count as usable data source packages.
 * A common constraint requires the "datasource" tag and a set of client and host API dependencies.
 * The custom UI API dependency is required only for packages tagged "customui". Smart data source
 * providers add their own dependency constraints for the packages they list. Across all packages
 * these apply conditionally by package id. For one given package, only the providers listing that
 * id are added, together with an exact id match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac.AttributeExtensions;
using ObmeDor.Core.Source;
using ObmeDor.DataSource;
using ObmeDor.ModelUpdating;
using ObmeDor.NuGet;
using ObmeDor.UI.DataSource.DataSourceProcess;
using Pelvazo.Primitives;
using Pelvazo.Utilities;

namespace ObmeDor.UI.DataSource
{
    [SingleInstance(As = new[] { typeof(IDataSourcePackageConstraintsProvider) })]
    public class DataSourcePackageConstraintsProvider : IDataSourcePackageConstraintsProvider
    {
        private readonly IEnumerable<ISmartDataSourceApiAssemblyProvider> _smartDataSourceConstraints;
        private readonly IDataSourceApiPackages _dataSourceApiPackages;
        private readonly IDataSourceProcessApiPackages _dataSourceProcessApiPackages;

        public DataSourcePackageConstraintsProvider(
            IEnumerable<ISmartDataSourceApiAssemblyProvider> smartDataSourceConstraints,
            IDataSourceApiPackages dataSourceApiPackages,
            IDataSourceProcessApiPackages dataSourceProcessApiPackages)
        {
            _smartDataSourceConstraints = smartDataSourceConstraints;
            _dataSourceApiPackages = dataSourceApiPackages;
            _dataSourceProcessApiPackages = dataSourceProcessApiPackages;
        }

        public IPackageConstraint GetConstraintForAllPackages()
        {
            var constraints = new List<IPackageConstraint> { CommonConstraint() };
            // Each provider contributes WhenPackage(IsPackage(ids), constraint), so its rule binds
            // only packages whose id it lists. For example, a provider listing A and B with client
            // assembly X makes A depend on X and leaves package C unaffected.
            constraints.AddRange(_smartDataSourceConstraints.Select(c =>
                PackageConstraint.WhenPackage(PackageConstraint.IsPackage(Array.ConvertAll(c.DataSourcePackages, a => a.Value)), SmartDataSourceConstraint(c))));
            return PackageConstraint.SatisfiesAll(constraints.ToArray());
        }

        public IPackageConstraint GetConstraintForSpecificPackage(DataSourcePackageId packageId)
        {
            var constraints = new List<IPackageConstraint>();
            // The id match limits the combined constraint to this one package, since SatisfiesAll
            // needs every part to hold.
            constraints.Add(PackageConstraint.IsPackage((string)packageId));
            constraints.Add(CommonConstraint());
            // The package id is known here, so matching providers are added directly instead of
            // being wrapped in WhenPackage.
            constraints.AddRange(_smartDataSourceConstraints.Where(c => c.DataSourcePackages.Contains(packageId)).Select(SmartDataSourceConstraint));

            return PackageConstraint.SatisfiesAll(constraints.ToArray());
        }

        private IPackageConstraint CommonConstraint()
        {
            return PackageConstraint.SatisfiesAll(
                PackageConstraint.HasTag("datasource"),
                PackageConstraint.HasClientApiDependency(_dataSourceApiPackages.MetadataApi),
                PackageConstraint.HasClientApiDependency(_dataSourceProcessApiPackages.DataSourceProcessApi),
                PackageConstraint.HasClientApiDependency(_dataSourceProcessApiPackages.DataSourceProcessStartupApi),
                PackageConstraint.HasHostApiDependency(_dataSourceProcessApiPackages.DataSourceProcessHostApi),
                PackageConstraint.WhenPackage(
                    PackageConstraint.HasTag("customui"), 
                    PackageConstraint.HasClientApiDependency(_dataSourceApiPackages.CustomUIApi)));
        }

        // Where a mapped assembly result is null, AnyPackage stands in, so that side adds no
        // requirement.
        private static IPackageConstraint SmartDataSourceConstraint(ISmartDataSourceApiAssemblyProvider smartDataSource)
        {
            return PackageConstraint.SatisfiesAll(
                smartDataSource.ClientApiAssembly.Safe(PackageConstraint.HasClientApiDependency) ?? PackageConstraint.AnyPackage,
                smartDataSource.HostApiAssembly.Safe(PackageConstraint.HasHostApiDependency) ?? PackageConstraint.AnyPackage);
        }
    }
}
