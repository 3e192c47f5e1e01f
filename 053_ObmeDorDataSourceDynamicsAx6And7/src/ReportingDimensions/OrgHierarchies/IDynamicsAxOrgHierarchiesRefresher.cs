/*
 * Declares a synchronous refresh of the org hierarchies for one data source.
 */
using ObmeDor.Core.Source;

namespace ObmeDor.DataSource.DynamicsAx6And7Common.Smart.ReportingDimensions.OrgHierarchies
{
    public interface IDynamicsAxOrgHierarchiesRefresher
    {
        void RefreshOrgHierarchies(IConfiguredDataSource dataSource);
    }
}
