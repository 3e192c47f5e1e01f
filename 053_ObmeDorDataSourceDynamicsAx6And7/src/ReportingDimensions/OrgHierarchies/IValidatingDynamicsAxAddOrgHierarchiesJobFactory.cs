/*
 * Used by AddDynamicsAxOrgHierarchies to get a job that runs validation together with adding the
 * selected hierarchies.
 */
using System.Collections.Generic;
using ObmeDor.Core.Source;
using ObmeDor.FinancialDimensionsUI;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IValidatingDynamicsAxAddOrgHierarchiesJobFactory
    {
        ValidatingAddDimensionsJob CreateAddOrgHierarchiesJob(IConfiguredDataSource dataSource, IReadOnlyCollection<long> selection);
    }
}
