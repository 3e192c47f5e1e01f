/*
 * Supplies one conditional package rule for the SageX3 smart data sources, pairing a package-id
 * check with a required dependency on the injected API package, and lists the packages the
 * provider applies to.
 */
using Autofac.AttributeExtensions;
using System;
using System.Collections.Generic;
using ObmeDor.Core.Source;
using ObmeDor.ModelUpdating;
using ObmeDor.NuGet;
using ObmeDor.NuGet.Search;

namespace ObmeDor.DataSource.SageX3.Smart
{
    /// <summary>
    /// Autofac keeps one shared instance, exposed only as the constraints-provider interface.
    /// </summary>
    [SingleInstance(As = new[] { typeof(ISmartDataSourceApiConstraintsProvider) })]
    public class SageX3ApiConstraintsProvider : ISmartDataSourceApiConstraintsProvider
    {
        private ISageX3Packages packages;
        public SageX3ApiConstraintsProvider(ISageX3Packages packages)
        {
            this.packages = packages;
        }

        public IEnumerable<IPackageConstraint> GetConstraints()
        {
            var packageIdConstraint = new PackageIdConstraint(SageX3Packages.SageX3OraclePackageId, SageX3Packages.SageX3CloudPackageId, "Pelvazo.DataSource.SageX3.MsSqlServer");
            // The accepted range is derived from the injected API package's version by
            // AsRangeFromMinorToNextMajor.
            var dependencyConstraint = new HasDependencyConstraint(packages.Api.Id, packages.Api.Version.AsRangeFromMinorToNextMajor());
            // The dependency requirement takes effect only for packages matching the id
            // constraint.
            yield return new ConditionalConstraint(packageIdConstraint, dependencyConstraint);
        }

        public IEnumerable<DataSourcePackageId> AppliesTo
        {
            get
            {
                yield return SageX3Packages.SageX3OraclePackageId;
                yield return SageX3Packages.SageX3CloudPackageId;
                yield return SageX3Packages.SageX3MsSqlServerPackageId;
            }
        }

    }
}
