/*
 * Package-specific builder of the job that adds organisation hierarchies.
 * ValidatingDynamicsAxAddOrgHierarchiesJobFactory picks the first implementation whose AppliesTo
 * equals the data source's PackageId.
 */
using System.Collections.Generic;
using Pelvazo.Attributes;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensions;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    [RegisterAllImplementations]
    public interface IDynamicsAxAddOrgHierarchiesJobFactory
    {
        DataSourcePackageId AppliesTo { get; }

        AddDimensionsJob CreateAddOrgHierarchiesJob(IConfiguredDataSource dataSource, IReadOnlyCollection<long> selection);
    }
}
